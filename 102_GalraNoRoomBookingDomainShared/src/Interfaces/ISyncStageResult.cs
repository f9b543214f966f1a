namespace GalraNo.RoomBooking.Domain.Shared.Interfaces
{
     /// <summary>
    /// Sync result of stage run
    /// </summary>
    public interface ISyncStageResult
    {
        /// <summary>
        /// Settable, unlike other interfaces here, so stages can record their result after running.
        /// </summary>
        SynchronizationStageResult StageResult {get; set;}
    }
}

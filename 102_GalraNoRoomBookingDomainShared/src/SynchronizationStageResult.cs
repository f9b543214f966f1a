/*
 * Stage outcomes read and set through ISyncStageResult; Completed is 0, the default.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum SynchronizationStageResult
    {
        Completed = 0,
        Failed = 1,
        Cancelled = 3
    }
}

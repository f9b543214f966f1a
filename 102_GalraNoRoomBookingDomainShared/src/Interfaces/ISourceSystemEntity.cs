namespace GalraNo.RoomBooking.Domain.Shared.Interfaces
{
    /// <summary>
    /// Originating system
    /// </summary>
    public interface ISourceSystemEntity
    {
        /// <summary>
        /// Read-only here; implementers decide how the origin gets set.
        /// </summary>
        SourceSystem SourceSystem { get; }
    }
}

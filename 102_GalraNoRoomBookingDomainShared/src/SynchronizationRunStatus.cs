/*
 * States of a synchronization run; InProgress is 0, the default.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum SynchronizationRunStatus
    {
        InProgress = 0,
        Completed = 1,
        Failed = 2,
        Cancelled = 3
    }
}

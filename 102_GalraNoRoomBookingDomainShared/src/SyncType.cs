/*
 * Kinds of synchronization; None is 0, the default when unset.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum SyncType
    {
        None = 0,
        DataFileImport = 1,
        Office = 2
    }
}

/*
 * Kinds of calendar source, each with an explicitly fixed numeric value.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum SourceType
    {
        Office365 = 0,
        MsExchange = 1,
        CalDav = 2
    }
}

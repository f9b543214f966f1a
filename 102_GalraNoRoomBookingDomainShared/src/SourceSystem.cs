/*
 * Origins reported through ISourceSystemEntity; explicit values keep stored numbers stable.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum SourceSystem
    {
        Next = 0,
        DataFileImport = 1,
        Office = 2,
        EReceptionist = 3
    }
}

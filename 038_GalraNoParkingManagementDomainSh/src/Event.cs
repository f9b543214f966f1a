/*
 * Lists three event kinds, Entry, Exit and Deny, valued 0 to 2.
 */
namespace GalraNo.ParkingManagement.Domain.Shared.Enums
{
    public enum Event
    {
        Entry = 0,

        Exit = 1,

        Deny = 2,
    }
}

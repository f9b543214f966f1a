/*
 * Resource state; Inactive is 0, so it is the default value.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum ResourceStatus
    {
        Inactive = 0,
        Active = 1
    }
}

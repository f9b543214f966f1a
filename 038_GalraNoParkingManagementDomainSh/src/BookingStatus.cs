/*
 * Defines six booking states with fixed integer values, from Upcoming at 0 to Overstay at 5.
 */
namespace GalraNo.ParkingManagement.Domain.Shared.Enums
{
    public enum BookingStatus
    {
        Upcoming = 0,

        Active = 1,

        Completed = 2,

        Cancelled = 3,

        Delayed = 4,

        Overstay = 5,
    }
}

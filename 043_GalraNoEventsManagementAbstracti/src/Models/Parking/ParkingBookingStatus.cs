/*
 * Lists parking booking statuses, numbered from Upcoming at 0 to Overstay at 5.
 */
namespace GalraNo.EventsManagement.Abstractions.Models.Parking
{
    public enum ParkingBookingStatus
    {
        Upcoming,
        Active,
        Completed,
        Cancelled,
        Delayed,
        Overstay
    }
}

/*
 * Bookings split into current-week and future arrays, plus a flag saying whether a new booking may
 * be made.
 */
namespace GalraNo.ParkingManagement.Abstractions.Models;

public class MyBookingsDto
{
    public BookingInListDto[] CurrentWeekBookings { get; set; }
    public BookingInListDto[] FutureBookings { get; set; }

    public bool CanBook { get; set; }
}

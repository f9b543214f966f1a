/*
 * Declares a class holding only a public parameterless constructor.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public class BookingStatus
    {
        public BookingStatus()
        {
        }
    }
}

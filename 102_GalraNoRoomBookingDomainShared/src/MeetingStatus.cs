/*
 * Meeting states with explicit values, so stored numbers stay fixed.
 */
namespace GalraNo.RoomBooking.Domain.Shared
{
    public enum MeetingStatus
    {
        Cancelled = 0,
        Booked = 1,
        Tentative = 2,
        Completed = 3
    }
}

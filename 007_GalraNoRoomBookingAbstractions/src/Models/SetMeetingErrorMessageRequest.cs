/*
 * Wraps one error message string.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class SetMeetingErrorMessageRequest
    {
        public string Message { get; set; }
    }
}

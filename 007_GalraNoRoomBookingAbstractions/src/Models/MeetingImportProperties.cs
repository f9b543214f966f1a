/*
 * Adds the external id of the target room to the meeting properties.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingImportProperties : MeetingProperties
    {
        public string RoomExternalId { get; set; }
    }
}

/*
 * Pairs a resource with a count, as used in meeting responses.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingResourceDto 
    {
        public ResourceDto Resource { get; set; }
        public int Number { get; set; }
    }
}

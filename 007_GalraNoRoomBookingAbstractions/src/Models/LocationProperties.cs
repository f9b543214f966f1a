/*
 * Holds a location's external id and name, which LocationDto inherits.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class LocationProperties
    {
        public string ExternalId { get; set; }
        public string Name { get; set; }
    }
}

/*
 * Abstract base holding the Name and Description shared by the location create, update and read
 * models.
 */
namespace GalraNo.OrderManagement.Abstractions.Models.Locations
{
    public abstract class LocationBaseProperties
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}

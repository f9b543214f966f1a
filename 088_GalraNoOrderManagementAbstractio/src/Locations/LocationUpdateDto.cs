/*
 * Update input with only the shared fields, so the id of the location to change is not part of
 * this body.
 */
namespace GalraNo.OrderManagement.Abstractions.Models.Locations
{
    public sealed class LocationUpdateDto : LocationBaseProperties
    {
    }
}

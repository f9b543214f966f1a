/*
 * Lists parking space types with explicit values from Standard at 0 to IndustrialTruck at 8.
 */
namespace GalraNo.EventsManagement.Abstractions.Models.Parking
{
    public enum ParkingSpaceType
    {
        Standard = 0,
        Electric = 1,
        Moto = 2,
        Accessible = 3,
        Pool = 4,
        Vip = 5,
        Management = 6,
        Tenant = 7,
        IndustrialTruck = 8,
    }
}

/*
 * Sorts parking spaces into eight types with fixed integer values 0 through 7.
 */
namespace GalraNo.ParkingManagement.Domain.Shared.Enums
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

        Tenant = 7
    }
}

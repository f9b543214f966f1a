/*
 * Gives the unit of a time range limit: days or weeks.
 */
namespace GalraNo.ParkingManagement.Domain.Shared.Enums
{
    public enum TimeRangeLimitUnit
    {
        Days = 0,

        Weeks = 1
    }
}

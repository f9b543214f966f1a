/*
 * Days for working hours; All is 0, then Monday 1 through Sunday 7, unlike DayOfWeek.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum WorkingTimeDay
    {
        All,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}

/*
 * Lists dashboard statistic kinds with explicit values, where None is 0.
 */
namespace GalraNo.EventsManagement.Abstractions.Enums
{
    public enum DashboardStatisticType
    {
        None = 0,
        Onsite = 1,
        CheckInPlannedToday = 2,
        CheckInPlannedTomorrow = 3,
        Overstay = 4
    }
}

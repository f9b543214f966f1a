/*
 * Declares listing planned schedule items; weekStart defaults to default(DateTime).
 */
namespace RALDATIA.Agent.Shared.Interfaces;
public interface IPlannedScheduleService
{
    PlannedScheduleItem[] GetScheduleExItems(DateTime weekStart = default);
}

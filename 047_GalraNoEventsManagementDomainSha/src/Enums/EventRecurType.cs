/*
 * Recurrence intervals numbered from 1, so a zero-valued field matches no named member.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum EventRecurType
    {
        EveryDay = 1,
        EveryHour = 2
    }
}

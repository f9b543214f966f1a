/*
 * Recipient kinds for a rule, implicitly numbered from Custom at 0.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum NotificationRuleType
    {
        Custom,
        Organizer,
        Deputy,
        Creator,
        Visitor
    }
}

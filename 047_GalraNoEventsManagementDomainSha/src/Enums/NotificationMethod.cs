/*
 * Notification channels with implicit values: Email is 0 and TeamsMessage is 1.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum NotificationMethod
    {
        Email,
        TeamsMessage
    }
}

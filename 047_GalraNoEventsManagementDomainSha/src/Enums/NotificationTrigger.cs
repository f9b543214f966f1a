/*
 * Triggering events; None is 0 and ManualCheckIn is 1, implicitly numbered.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum NotificationTrigger
    {
        None,
        ManualCheckIn,
    }
}

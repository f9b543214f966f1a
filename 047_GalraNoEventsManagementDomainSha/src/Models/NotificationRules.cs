/*
 * Holds the enabled flag and optional rule array for visitor-not-checked-out notifications.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Models; 

public sealed class NotificationRules
{
    public bool VisitorNotCheckedOutRulesEnabled { get; set; }
    public NotificationRule[]? VisitorNotCheckedOutRules { get; set; }
}

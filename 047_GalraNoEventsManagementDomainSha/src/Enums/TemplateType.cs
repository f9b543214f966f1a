/*
 * Message template kinds, implicitly numbered from Invitation at 0 to
 * VisitorNotCheckedOutOrganizer at 10, so inserting or reordering members shifts every later
 * value.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum TemplateType
    {
        Invitation,
        OutlookInvitation,
        CancellationVisitor,
        GroupInvitation,
        OnlineRegistration,
        CheckInConfirmationOrganizer,
        Custom,
        CancellationOrganizer,
        VisitorRegistrationOnsiteVisitor,
        VisitorNotCheckedOutVisitor,
        VisitorNotCheckedOutOrganizer
    }
}

/*
 * Visitor stages within an event, numbered explicitly from 0 (InvitationNotSent) to 5
 * (CheckedOut).
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum VisitorInEventStatus
    {
        InvitationNotSent = 0,
        InvitationSent = 1,
        GroupInvitationRecipient = 2,
        Registered = 3,
        Onsite = 4,
        CheckedOut = 5
    }
}

/*
 * Approval states, numbered explicitly 0 through 3, with None as the default value.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum ApprovalStatus
    {
        None = 0, ApprovalRequired = 1, Approved = 2, Disapproved = 3
    }
}

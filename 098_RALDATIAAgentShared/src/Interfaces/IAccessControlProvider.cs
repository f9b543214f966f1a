/*
 * Declares one asynchronous access-control step for an event, a visitor and their link.
 */
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IAccessControlProvider
{
    Task AccessControl(EventDto @event,
        VisitorDto visitor,
        EventVisitorDto eventVisitor,
        CancellationToken cancellationToken);
}

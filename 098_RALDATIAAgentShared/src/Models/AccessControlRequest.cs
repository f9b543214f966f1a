using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models;

/// <summary>
/// Grants the visitor access for the event through the given access control provider.
/// </summary>
public class AccessControlRequest
{
    public AccessProvider Provider { get; set; }
    public EventDto Event { get; set; }
    public VisitorDto Visitor { get; set; }
    public EventVisitorDto EventVisitor { get; set; }
}

/*
 * Id triple linking an approval item to its event and its visitor by Guid.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class ApprovalsItemsIdsDto
{
    public Guid Id { get; set; }

    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }
}

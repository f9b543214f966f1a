/*
 * Carries only the external id string to set on a visitor.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class UpdateVisitorExternalIdDto
{
    public string ExternalId { get; set; }
}

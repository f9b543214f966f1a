/*
 * Same request shape as the external-id variant, but it names visitors by Guid instead.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddEventVisitorsDto
{
    public Guid[] VisitorsIds { get; set; }

    public bool SelfRegistration { get; set; }
}

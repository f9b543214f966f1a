/*
 * Result carrying two Guid arrays, one of visitor ids and one of event-visitor ids.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddEventVisitorsResultDto
{
    public Guid[] VisitorsIds { get; set; }

    public Guid[] EventVisitorsIds { get; set; }
}

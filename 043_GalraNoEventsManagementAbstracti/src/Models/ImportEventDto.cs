/*
 * Event as received for import, flattened: location and organizer come as strings rather than ids,
 * alongside a time zone string, an invitation flag, optional company and visit type ids, nested
 * ImportVisitorDto visitors and an asset map. Visitors is an IEnumerable, so it may be evaluated
 * lazily on each enumeration.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ImportEventDto
{
    public bool SendInvites { get; set; }

    public Guid? CompanyId { get; set; }

    public string ExternalId { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public DateTime EventStart { get; set; }

    public DateTime EventEnd { get; set; }

    public string LocationFloor { get; set; }

    public string LocationRoom { get; set; }

    public string LocationBuilding { get; set; }
    public string OrganizerEmail { get; set; }

    public string OrganizerFirstName { get; set; }

    public string OrganizerLastName { get; set; }

    public string OrganizerExternalId { get; set; }

    public string TimeZone { get; set; }

    public IEnumerable<ImportVisitorDto> Visitors { get; set; }

    public Guid? VisitTypeId { get; set; }

    public IDictionary<string, string> Assets { get; set; }
}

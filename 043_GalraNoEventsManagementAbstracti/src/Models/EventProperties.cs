/*
 * Editable event fields inherited by CreateEventDto: optional external id, organizer and deputy
 * ids, title, schedule and display window, location ids, address parts, assets and booking ids.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventProperties
{
    public string ExternalId { get; set; }

    public Guid? ContactId { get; set; }

    public Guid? DeputyOrganizerId { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public DateTime EventStart { get; set; }

    public DateTime EventEnd { get; set; }

    public DateTime? DisplayStart { get; set; }

    public DateTime? DisplayEnd { get; set; }

    public Guid[] Locations { get; set; }

    public string AddressBuilding { get; set; }

    public string AddressFloor { get; set; }

    public string AddressRoom { get; set; }

    public IDictionary<string, string> Assets { get; set; }

    public Guid[] BookingsIds { get; set; }
}

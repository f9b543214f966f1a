/*
 * Request body naming visitors by external id strings, with one self-registration flag for the
 * whole batch.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddEventVisitorsByExternalIdDto
{
    public string[] VisitorsExternalIds { get; set; }
    public bool SelfRegistration { get; set; }
}

/*
 * Extra per-visitor data: WLAN login and password strings, keyed by an optional visitor id.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class EventVisitorsAdditionalInfoDto
{
    public Guid? VisitorId { get; set; }

    public string WlanLogin { get; set; }

    public string WlanPassword { get; set; }
}

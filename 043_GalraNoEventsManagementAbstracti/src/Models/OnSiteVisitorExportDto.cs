/*
 * Adds the event name to the fields inherited from OnSiteVisitorDto.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class OnSiteVisitorExportDto : OnSiteVisitorDto
{
    public string EventName { get; set; }
}

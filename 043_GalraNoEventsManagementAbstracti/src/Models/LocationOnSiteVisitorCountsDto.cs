/*
 * On-site counts for a location, with area-level counts nested in Areas.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class LocationOnSiteVisitorCountsDto : OnSiteVisitorCountsDto
{
    public AreaOnSiteVisitorCountsDto[] Areas { get; set; }
}

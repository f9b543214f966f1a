namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Part of OnSiteVisitorCountsDto: the on-site count of one visitor type.
/// </summary>
public class OnSiteVisitorTypeCountsDto
{
    public string Name { get; set; }

    public int OnSiteVisitorsCount { get; set; }
}

/*
 * Adds no members; it only gives OnSiteVisitorCountsDto a distinct area-level type name.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AreaOnSiteVisitorCountsDto : OnSiteVisitorCountsDto
{
}

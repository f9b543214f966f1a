// Stand-in for the GalraNo cloud platform (not the real service): the way-finding route the agent's
// 110 GalraNoWayFindingsClient calls. Published way findings (PublishedWayFindingDto: name, floors, categories)
// are the "WayFinding" collection, added through the plain collection routes.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class WayFindingArea
{
    public const string Prefix = "way-finding";

    public static void Map(RouteGroupBuilder g)
    {
        // GET WayFinding/{id}/published : the published way finding; 204 when nothing is published.
        g.MapGet("WayFinding/{id:guid}/published", (Guid id, MemoryStore store) =>
            store.Find(Prefix, "WayFinding", id) is { } item ? Json.Item(item) : Results.NoContent());

        RestCollections.Map(g, Prefix);
    }
}

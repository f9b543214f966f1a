// Stand-in for the GalraNo cloud platform (not the real service): the project-management routes the agent's
// 110 GalraNoProjectsManagementClient calls. Published projects (PublishedProjectDto: configId, files, wayFindingsIds...),
// playlists with their items (PublishedPlaylistDto) and show boards (PublishedShowBoardDto) are the "projects",
// "playlists" and "showBoards" collections, added through the plain collection routes; each record is what the
// platform has published of it, and its draft as well.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class ProjectManagementArea
{
    public const string Prefix = "project-management";

    public static void Map(RouteGroupBuilder g)
    {
        // GET {projects|playlists|showBoards}/{id}/published : the published record; 204 when nothing is published.
        foreach (var collection in new[] { "projects", "playlists", "showBoards" })
        {
            g.MapGet(collection + "/{id:guid}/published", (Guid id, MemoryStore store) =>
                store.Find(Prefix, collection, id) is { } item ? Json.Item(item) : Results.NoContent());
        }

        // GET playlists/{id}/items : PlaylistItemsDto, the items with their total display time.
        g.MapGet("playlists/{id:guid}/items", (Guid id, MemoryStore store) =>
        {
            var playlist = store.Find(Prefix, "playlists", id);
            if (playlist == null)
            {
                return Results.NotFound();
            }

            var items = (Json.Get(playlist, "items") as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(x => (JsonObject)x.DeepClone()).ToArray();
            long DisplayTime(JsonObject x) => long.TryParse(Json.GetString(x, "displayTime") ?? Json.GetString(playlist, "displayTime"), out var t) ? t : 0;
            return Results.Json(new JsonObject { ["totalDuration"] = items.Sum(DisplayTime), ["items"] = new JsonArray(items) });
        });

        RestCollections.Map(g, Prefix);
    }
}

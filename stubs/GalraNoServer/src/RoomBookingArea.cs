// Stand-in for the GalraNo cloud platform (not the real service): the room-booking service's
// Meetings/future-meetings route called by 083 RoomBooking. Meetings are the "meetings" collection
// (MeetingInListDto records with rooms [{ id }] and endDate), added through the plain collection routes.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class RoomBookingArea
{
    public const string Prefix = "roombooking";

    public static void Map(RouteGroupBuilder g)
    {
        // GET Meetings/future-meetings?roomIds=a,b : the meetings in one of the rooms that have not ended.
        g.MapGet("Meetings/future-meetings", (HttpRequest request, MemoryStore store) =>
        {
            var roomIds = Json.QueryGuids(request, "roomIds");
            var meetings = store.Collection(Prefix, "meetings").Values
                .Where(m => (Json.Get(m, "rooms") as JsonArray ?? new JsonArray())
                    .OfType<JsonObject>().Any(r => roomIds.Contains(Json.GetGuid(r, "id") ?? Guid.Empty)))
                .Where(m => !DateTime.TryParse(Json.GetString(m, "endDate"), out var end) || end.ToUniversalTime() > DateTime.UtcNow)
                .Select(m => m.DeepClone())
                .ToArray();
            return Results.Json(new JsonArray(meetings));
        });

        RestCollections.Map(g, Prefix);
    }
}

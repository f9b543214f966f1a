// Stand-in for the GalraNo cloud platform (not the real service): the events-management (eReceptionist) service
// (Events with check-in/out, visitors-queues items, email-templates, Settings, and plain collections such as
// Visitors, Contacts, VisitorCompanies, Receptions, Locations called by GalraNo.EventsManagement.Client).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class EventsManagementArea
{
    public const string Prefix = "ereceptionist";
    private const string QueueItems = "visitors-queue-items";

    public static void Map(RouteGroupBuilder g)
    {
        // GET visitors-queues/{id}/items?startIndex&endIndex&filter&sort= : items of one queue as a QueryList
        // (endIndex inclusive, sort such as "CreatedDate.desc"; 011 VisitorsQueueManager).
        g.MapGet("visitors-queues/{id:guid}/items", (Guid id, HttpRequest request, MemoryStore store) =>
        {
            string filter = request.Query["filter"];
            var items = store.Collection(Prefix, QueueItems).Values
                .Where(x => Json.GetGuid(x, "queueId") == id)
                .Where(x => string.IsNullOrEmpty(filter) || (Json.GetString(x, "text") ?? string.Empty).Contains(filter, StringComparison.OrdinalIgnoreCase));
            return Json.Page(items, request);
        });

        g.MapPost("visitors-queues/{id:guid}/items", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            body.Remove("id");
            body["queueId"] = id.ToString();
            return Results.Json(store.Add(Prefix, QueueItems, body));
        });

        g.MapDelete("visitors-queues/items/ids", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            foreach (var node in Json.Get(body, "ids") as JsonArray ?? new JsonArray())
            {
                if (Guid.TryParse((string)node, out var itemId))
                {
                    store.Collection(Prefix, QueueItems).TryRemove(itemId, out _);
                }
            }

            return Results.Ok();
        });

        // Events/checkIn and checkOut: the visitor's check-ins are recorded on the event.
        g.MapPost("Events/checkIn", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var (eventId, visitorId, known) = Visit(store, body);
            if (!known)
            {
                return Results.Json(new JsonObject { ["checkedIn"] = false, ["errorCode"] = "NotFound", ["message"] = "Event or visitor not found." });
            }

            body["eventId"] = eventId.ToString();
            body["visitorId"] = visitorId.ToString();
            body["checkedOut"] = false;
            var checkInId = store.Add(Prefix, "checkIns", body);
            return Results.Json(new JsonObject
            {
                ["eventId"] = eventId.ToString(), ["visitorId"] = visitorId.ToString(), ["checkInId"] = checkInId.ToString(), ["checkedIn"] = true,
            });
        });

        g.MapPost("Events/checkOut", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var (eventId, visitorId, _) = Visit(store, body);
            var open = store.Collection(Prefix, "checkIns").Values.FirstOrDefault(x =>
                Json.GetGuid(x, "eventId") == eventId && Json.GetGuid(x, "visitorId") == visitorId && Json.GetString(x, "checkedOut") == "false");
            if (open != null)
            {
                store.Upsert(Prefix, "checkIns", Json.GetGuid(open, "id")!.Value, new JsonObject { ["checkedOut"] = true });
            }

            return Results.Json(new JsonObject
            {
                ["eventId"] = eventId.ToString(), ["visitorId"] = visitorId.ToString(), ["checkedOut"] = open != null,
                ["errorCode"] = open == null ? "NotCheckedIn" : null,
            });
        });

        g.MapPost("Events/send-invitation", () => Results.Ok());
        g.MapPost("Events/send-online-registration-confirmation", () => Results.Ok());

        // email-templates/key/{key}?language= : the template with that key in that language (104 EmailTemplateClient).
        g.MapGet("email-templates/key/{key}", (string key, HttpRequest request, MemoryStore store) =>
        {
            string language = request.Query["language"];
            return Json.Item(store.Collection(Prefix, "email-templates").Values.FirstOrDefault(x =>
                Json.GetString(x, "key") == key && (string.IsNullOrEmpty(language) || Json.GetString(x, "language") == language)));
        });

        // Contacts/external-id/{externalId}?companyId= : the contact with that external id, 404 when none
        // (104 ContactsClient.FindContactByExternalId).
        g.MapGet("Contacts/external-id/{externalId}", (string externalId, HttpRequest request, MemoryStore store) =>
            Json.Item(RestCollections.Filter(store.Collection(Prefix, "Contacts").Values, request)
                .FirstOrDefault(x => Json.GetString(x, "externalId") == externalId)));

        // Settings/...: any stored settings record by its path, else an empty object.
        g.MapGet("Settings/{**path}", (string path, MemoryStore store) =>
            Results.Json(store.Collection(Prefix, "Settings").Values.FirstOrDefault(x => Json.GetString(x, "path") == path)?.DeepClone()
                         ?? new JsonObject()));

        RestCollections.Map(g, Prefix);
    }

    /// <summary>The event and visitor a check-in/out names (ids, or the event code); known when both exist.</summary>
    private static (Guid EventId, Guid VisitorId, bool Known) Visit(MemoryStore store, JsonObject body)
    {
        var eventId = Json.GetGuid(body, "eventId");
        var code = Json.GetString(body, "code");
        if (eventId == null && code != null)
        {
            eventId = store.Collection(Prefix, "Events").Values.Where(x => Json.GetString(x, "code") == code)
                .Select(x => Json.GetGuid(x, "id")).FirstOrDefault();
        }

        var visitorId = Json.GetGuid(body, "visitorId");
        var known = eventId != null && store.Find(Prefix, "Events", eventId.Value) != null
                    && visitorId != null && store.Find(Prefix, "Visitors", visitorId.Value) != null;
        return (eventId ?? Guid.Empty, visitorId ?? Guid.Empty, known);
    }
}

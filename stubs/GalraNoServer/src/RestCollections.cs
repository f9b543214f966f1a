// Stand-in for the GalraNo cloud platform (not the real service): plain CRUD over any collection of an area,
// for the client calls that need no special behaviour (Users, Roles, Contacts, Visitors, groups, ...).
// The specific routes of each area are mapped before this and win over these patterns.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class RestCollections
{
    public static IEnumerable<JsonObject> Filter(IEnumerable<JsonObject> items, HttpRequest request)
    {
        foreach (var (key, values) in request.Query)
        {
            var ids = values.Select(v => Guid.TryParse(v, out var id) ? id : (Guid?)null).ToArray();
            if (ids.Length > 0 && !ids.Contains(null))
            {
                // Repeated values keep the records with any of them; "l" repeats record ids (023 LicenseClient).
                items = items.Where(x => ids.Contains(Json.GetGuid(x, key == "l" ? "id" : key)));
            }
            else if (key.Equals("search", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(values.ToString()))
            {
                items = items.Where(x => (Json.GetString(x, "name") ?? string.Empty).Contains(values.ToString(), StringComparison.OrdinalIgnoreCase));
            }
        }

        return items;
    }

    public static void Map(RouteGroupBuilder group, string area)
    {
        // GET {collection}?startIndex&endIndex&sort= : the records as a QueryList page; a query value that is
        // a Guid (groupId, companyId, parentId...) keeps the records with that property value, search matches names.
        group.MapGet("{collection}", (string collection, HttpRequest request, MemoryStore store) =>
            Json.Page(Filter(store.Collection(area, collection).Values, request), request));

        // GET {collection}/names?ids= : [{ id, name, firstName, lastName, email, fullName }] of the records asked for
        // (ObjectIdWithName, 020 UserNameDto, 104 VisitorNameDto and ContactNameDto); fullName is "first last".
        group.MapGet("{collection}/names", (string collection, HttpRequest request, MemoryStore store) =>
        {
            var ids = Json.QueryGuids(request, "ids");
            var names = new JsonArray();
            foreach (var id in ids)
            {
                var item = store.Find(area, collection, id);
                if (item != null)
                {
                    string name = Json.GetString(item, "name"), first = Json.GetString(item, "firstName"), last = Json.GetString(item, "lastName");
                    names.Add(new JsonObject
                    {
                        ["id"] = id.ToString(), ["name"] = name, ["firstName"] = first, ["lastName"] = last, ["email"] = Json.GetString(item, "email"),
                        ["fullName"] = Json.GetString(item, "fullName") ?? ((first ?? last) != null ? $"{first} {last}" : name),
                    });
                }
            }

            return Results.Json(names);
        });

        group.MapGet("{collection}/{id:guid}", (string collection, Guid id, MemoryStore store) =>
            Json.Item(store.Find(area, collection, id)));

        // POST {collection} : stores the body (without a company, with the caller's) and answers the new id.
        group.MapPost("{collection}", async (string collection, HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(area, collection, UserManagementArea.WithCallerCompany(await Json.ReadObject(request), request))));

        group.MapPut("{collection}/{id:guid}", async (string collection, Guid id, HttpRequest request, MemoryStore store) =>
        {
            store.Upsert(area, collection, id, await Json.Read(request) as JsonObject);
            return Results.Ok();
        });

        // PUT {collection} : the body names its record by "id" (or "<collection>Id"); without one it is added.
        group.MapPut("{collection}", async (string collection, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var id = Json.GetGuid(body, "id") ?? Json.GetGuid(body, collection.TrimEnd('s') + "Id");
            if (id == null)
            {
                store.Add(area, collection, body);
            }
            else
            {
                store.Upsert(area, collection, id.Value, body);
            }

            return Results.Ok();
        });

        // POST {collection}/create-or-update : updates the record named by "id", else adds one; answers its id.
        group.MapPost("{collection}/create-or-update", async (string collection, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var id = Json.GetGuid(body, "id");
            return Results.Json(id != null ? Json.GetGuid(store.Upsert(area, collection, id.Value, body), "id") : store.Add(area, collection, body));
        });

        // GET {collection}/ids : the ids of all records.
        group.MapGet("{collection}/ids", (string collection, HttpRequest request, MemoryStore store) =>
            Results.Json(Filter(store.Collection(area, collection).Values, request).Select(x => Json.GetGuid(x, "id")).ToArray()));

        group.MapDelete("{collection}/{id:guid}", (string collection, Guid id, MemoryStore store) =>
            store.Collection(area, collection).TryRemove(id, out _) ? Results.Ok() : Results.NotFound());

        // DELETE {collection}/ids with body { ids: [...] }.
        group.MapDelete("{collection}/ids", async (string collection, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            foreach (var id in Json.Get(body, "ids") as JsonArray ?? new JsonArray())
            {
                if (Guid.TryParse(id?.GetValue<string>(), out var guid))
                {
                    store.Collection(area, collection).TryRemove(guid, out _);
                }
            }

            return Results.Ok();
        });
    }
}

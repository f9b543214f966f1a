// Stand-in for the Salto Space web API (not the real service): OAuth password grant at
// salto/oauth/connect/token and the rpc calls GetUserById, UpdateUser and
// GetUserAccessLevelSummaryList, all kept in memory. Operators are added with POST salto/operators
// { userName, password }; users with PUT salto/users/{userId} (the user JSON, with "Id"); access
// levels with POST salto/accessLevels { Id, Name }. The rpc calls need the Bearer token the grant
// issued.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class SaltoArea
{
    public const string Prefix = "salto";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapPost("operators", async (HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(Prefix, "operators", await Json.ReadObject(request))));
        g.MapPost("accessLevels", async (HttpRequest request, MemoryStore store) =>
        {
            var level = await Json.ReadObject(request);
            var id = int.Parse(Json.GetString(level, "Id"));
            store.Collection(Prefix, "accessLevels")[UserKey(id)] = new JsonObject { ["levelId"] = id, ["name"] = Json.GetString(level, "Name") };
            return Results.Json(id);
        });
        g.MapPut("users/{userId:int}", async (int userId, HttpRequest request, MemoryStore store) =>
        {
            store.Collection(Prefix, "users")[UserKey(userId)] = await Json.ReadObject(request);
            return Results.Ok();
        });
        g.MapGet("users/{userId:int}", (int userId, MemoryStore store) => Json.Item(store.Find(Prefix, "users", UserKey(userId))));

        g.MapPost("oauth/connect/token", async (HttpRequest request, MemoryStore store) =>
        {
            var form = await request.ReadFormAsync();
            var known = form["grant_type"] == "password" && store.Collection(Prefix, "operators").Values.Any(o =>
                Json.GetString(o, "userName") == form["username"] && Json.GetString(o, "password") == form["password"]);
            if (!known)
            {
                return Results.BadRequest(new { error = "invalid_grant" });
            }

            var token = Guid.NewGuid().ToString("N");
            store.Add(Prefix, "tokens", new JsonObject { ["token"] = token });
            return Results.Json(new JsonObject
            {
                ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 3600, ["refresh_token"] = Guid.NewGuid().ToString("N"),
            });
        });

        var rpc = g.MapGroup("rpc").AddEndpointFilter(async (context, next) =>
        {
            var store = (MemoryStore)context.HttpContext.RequestServices.GetService(typeof(MemoryStore))!;
            string header = context.HttpContext.Request.Headers.Authorization;
            var valid = header != null && header.StartsWith("Bearer ", StringComparison.Ordinal)
                        && store.Collection(Prefix, "tokens").Values.Any(t => Json.GetString(t, "token") == header["Bearer ".Length..]);
            return valid ? await next(context) : Results.Unauthorized();
        });

        rpc.MapPost("GetUserById", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var userId = int.TryParse(Json.GetString(body, "UserId"), out var id) ? id : -1;
            var user = store.Find(Prefix, "users", UserKey(userId));
            return user == null ? Results.NotFound() : Results.Json(user.DeepClone());
        });

        // Takes the "Current" user as the new state; the "Old" one must match what is stored.
        rpc.MapPost("UpdateUser", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            if (Json.Get(body, "Current") is not JsonObject current || Json.Get(body, "Old") is not JsonObject old)
            {
                return Results.BadRequest();
            }

            var key = UserKey(int.TryParse(Json.GetString(current, "Id"), out var id) ? id : -1);
            var stored = store.Find(Prefix, "users", key);
            if (stored == null || !JsonNode.DeepEquals(stored, old))
            {
                return Results.Conflict();
            }

            store.Collection(Prefix, "users")[key] = (JsonObject)current.DeepClone();
            return Results.Ok();
        });

        rpc.MapPost("GetUserAccessLevelSummaryList", (MemoryStore store) =>
            Results.Json(new JsonArray(store.Collection(Prefix, "accessLevels").Values.Select(l => (JsonNode)new JsonObject
            {
                ["$type"] = "Salto.Services.Web.Model.Dto.AccessLevels.UserAccessLevels.UserAccessLevelSummary",
                ["Id"] = int.Parse(Json.GetString(l, "levelId")),
                ["Name"] = Json.GetString(l, "name"),
            }).ToArray())));
    }

    private static Guid UserKey(int userId) => new(userId, 0, 0, new byte[8]);
}

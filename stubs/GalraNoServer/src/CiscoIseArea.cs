// Stand-in for the Cisco ISE guest REST API (ERS), not the real service. Guest users are kept in
// memory. Every call needs Basic credentials of a sponsor account, which a test or operator adds
// with POST cisco-ise/sponsors { userName, password } (no authorization needed for that call).
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class CiscoIseArea
{
    public const string Prefix = "cisco-ise";
    private const string Guests = "guestusers";
    private const string Sponsors = "sponsors";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapPost(Sponsors, async (HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(Prefix, Sponsors, await Json.ReadObject(request))));

        var ers = g.MapGroup("").AddEndpointFilter(RequireSponsor);

        ers.MapGet("guestuser/name/{name}", (string name, MemoryStore store) =>
        {
            var guest = FindByName(store, name);
            return guest == null ? Results.NotFound() : Results.Json(new JsonObject { ["GuestUser"] = guest.DeepClone() });
        });

        // Body as ERS expects it: { "GuestUser": { "guestInfo": { "userName": ..., "password"?: ... }, ... } }.
        // A missing password is generated. A taken user name is refused with 400.
        ers.MapPost("guestuser", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var guest = (Json.Get(body, "GuestUser") as JsonObject)?.DeepClone() as JsonObject;
            var info = guest == null ? null : Json.Get(guest, "guestInfo") as JsonObject;
            var userName = info == null ? null : Json.GetString(info, "userName");
            if (string.IsNullOrEmpty(userName) || FindByName(store, userName) != null)
            {
                return Results.BadRequest(new { message = "Invalid or existing guest user name" });
            }

            info["userName"] = userName;
            info["password"] = Json.GetString(info, "password") ?? Convert.ToHexString(Guid.NewGuid().ToByteArray())[..8];
            guest["guestInfo"] = info;
            guest.Remove("id");
            var id = store.Add(Prefix, Guests, guest);
            return Results.Created($"guestuser/{id}", null);
        });

        ers.MapDelete("guestuser/name/{name}", (string name, MemoryStore store) =>
        {
            var guest = FindByName(store, name);
            return guest != null && store.Collection(Prefix, Guests).TryRemove(Json.GetGuid(guest, "id")!.Value, out _)
                ? Results.NoContent()
                : Results.NotFound();
        });

        ers.MapDelete("guestuser/{id:guid}", (Guid id, MemoryStore store) =>
            store.Collection(Prefix, Guests).TryRemove(id, out _) ? Results.NoContent() : Results.NotFound());
    }

    private static JsonObject FindByName(MemoryStore store, string name) =>
        store.Collection(Prefix, Guests).Values.FirstOrDefault(g =>
            Json.Get(g, "guestInfo") is JsonObject info && string.Equals(Json.GetString(info, "userName"), name, StringComparison.Ordinal));

    private static async ValueTask<object> RequireSponsor(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
    {
        var store = context.HttpContext.RequestServices.GetService(typeof(MemoryStore)) as MemoryStore;
        string header = context.HttpContext.Request.Headers.Authorization;
        if (header == null || !AuthenticationHeaderValue.TryParse(header, out var auth) || auth.Scheme != "Basic" || auth.Parameter == null)
        {
            return Results.Unauthorized();
        }

        var pair = Encoding.ASCII.GetString(Convert.FromBase64String(auth.Parameter)).Split(':', 2);
        var known = store!.Collection(Prefix, Sponsors).Values.Any(s =>
            Json.GetString(s, "userName") == pair[0] && pair.Length == 2 && Json.GetString(s, "password") == pair[1]);
        return known ? await next(context) : Results.Unauthorized();
    }
}

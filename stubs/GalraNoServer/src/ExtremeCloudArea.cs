// Stand-in for the ExtremeCloud IQ REST API (not the real service): POST extremecloud/login
// { username, password } issues a Bearer token for a known account, POST extremecloud/endusers
// (Bearer) stores a guest end user and answers it with a generated password. Accounts are added with
// POST extremecloud/accounts { username, password } (no authorization needed for that call).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class ExtremeCloudArea
{
    public const string Prefix = "extremecloud";

    public static void Map(RouteGroupBuilder g)
    {
        g.MapPost("accounts", async (HttpRequest request, MemoryStore store) =>
            Results.Json(store.Add(Prefix, "accounts", await Json.ReadObject(request))));

        g.MapPost("login", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var known = store.Collection(Prefix, "accounts").Values.Any(a =>
                Json.GetString(a, "username") == Json.GetString(body, "username") && Json.GetString(a, "password") == Json.GetString(body, "password"));
            if (!known)
            {
                return Results.Unauthorized();
            }

            var token = Guid.NewGuid().ToString("N");
            store.Add(Prefix, "tokens", new JsonObject { ["token"] = token });
            return Results.Json(new JsonObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 86400 });
        });

        // The user name is the body's user_name, else its email_address, else its name; a taken one is refused with 409.
        g.MapPost("endusers", async (HttpRequest request, MemoryStore store) =>
        {
            var user = await Json.ReadObject(request);
            var users = store.Collection(Prefix, "endusers");
            var userName = Json.GetString(user, "user_name") ?? Json.GetString(user, "email_address") ?? Json.GetString(user, "name");
            if (string.IsNullOrEmpty(userName) || users.Values.Any(u => Json.GetString(u, "user_name") == userName))
            {
                return Results.Conflict(new { error_message = "Invalid or existing user name" });
            }

            user.Remove("id");
            user["user_name"] = userName;
            user["password"] = Convert.ToHexString(Guid.NewGuid().ToByteArray())[..10];
            store.Add(Prefix, "endusers", user);
            var answer = (JsonObject)user.DeepClone();
            answer["id"] = users.Count;
            answer["org_id"] = 1;
            return Results.Json(answer);
        }).AddEndpointFilter(async (context, next) =>
        {
            var store = (MemoryStore)context.HttpContext.RequestServices.GetService(typeof(MemoryStore))!;
            string header = context.HttpContext.Request.Headers.Authorization;
            var valid = header != null && header.StartsWith("Bearer ", StringComparison.Ordinal)
                        && store.Collection(Prefix, "tokens").Values.Any(t => Json.GetString(t, "token") == header["Bearer ".Length..]);
            return valid ? await next(context) : Results.Unauthorized();
        });
    }
}

// Stand-in for the GalraNo cloud platform (not the real service): the device-management routes of the
// agent services (077): activation by code, tokens and their refresh, the device's hardware list, and
// device logs. Activation codes are the "activationCodes" collection ({ code }); hardware is the
// "hardwares" collection ({ deviceId, hardwareId, name, config }); logs go to the "logs" collection.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class AgentServicesArea
{
    private const string Prefix = DeviceManagementArea.Prefix;

    public static void Map(WebApplication app)
    {
        var g = app.MapGroup(Prefix);

        // Activation: a known code makes the device, keeps the hardware it sent and answers the device id
        // with its first tokens; an unknown code is a 400 with a message.
        g.MapPost("devices/confirm-activation-token", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var code = Json.GetString(body, "activationCode");
            var known = store.Collection(Prefix, "activationCodes").Values.FirstOrDefault(c => Json.GetString(c, "code") == code);
            if (known == null)
            {
                return Results.Json(new JsonObject { ["message"] = $"Activation code '{code}' not found." }, statusCode: 400);
            }

            var deviceId = store.Add(Prefix, "devices", new JsonObject { ["activationCode"] = code });
            foreach (var hardware in (Json.Get(body, "hardware") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var item = new JsonObject();
                foreach (var (key, value) in hardware.Where(p => !p.Key.Equals("id", StringComparison.OrdinalIgnoreCase)))
                {
                    item[Json.CamelCase(key)] = value?.DeepClone();
                }

                item["deviceId"] = deviceId.ToString();
                store.Add(Prefix, "hardwares", item);
            }

            return Results.Json(new JsonObject { ["deviceId"] = deviceId.ToString(), ["tokens"] = Tokens(store, deviceId) });
        });

        g.MapGet("devices/{id:guid}/tokens", (Guid id, MemoryStore store) => Results.Json(Tokens(store, id)));

        // Refresh: each refresh token is good once; an unknown one is the platform's DeviceAccessKey 404.
        g.MapPost("devices/refresh-token", async (HttpRequest request, MemoryStore store) =>
        {
            var refreshToken = Json.GetString(await Json.ReadObject(request), "refreshToken");
            var keys = store.Collection(Prefix, "refreshTokens");
            var key = keys.Values.FirstOrDefault(k => Json.GetString(k, "refreshToken") == refreshToken);
            if (key == null || !keys.TryRemove(Json.GetGuid(key, "id")!.Value, out _))
            {
                return Results.Json(new JsonObject { ["message"] = $"DeviceAccessKey: item with Code '{refreshToken}' not found." }, statusCode: 404);
            }

            return Results.Json(Tokens(store, Json.GetGuid(key, "deviceId") ?? Guid.Empty));
        });

        g.MapGet("devices/{id:guid}/hardwares", (Guid id, HttpRequest request, MemoryStore store) =>
            Json.Page(store.Collection(Prefix, "hardwares").Values.Where(h => Json.GetGuid(h, "deviceId") == id), request));

        g.MapPost("devices/{id:guid}/logs", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            foreach (var log in (Json.Get(body, "items") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var item = new JsonObject();
                foreach (var (key, value) in log)
                {
                    item[Json.CamelCase(key)] = value?.DeepClone();
                }

                item["deviceId"] = id.ToString();
                store.Add(Prefix, "logs", item);
            }

            return Results.Ok();
        });
    }

    /// <summary>A new access token and a new single-use refresh token for the device.</summary>
    private static JsonObject Tokens(MemoryStore store, Guid deviceId)
    {
        var refreshToken = Guid.NewGuid().ToString("N");
        store.Add(Prefix, "refreshTokens", new JsonObject { ["deviceId"] = deviceId.ToString(), ["refreshToken"] = refreshToken });
        return new JsonObject
        {
            ["token_type"] = "Device",
            ["access_token"] = Guid.NewGuid().ToString("N"),
            ["expires_in"] = 3600,
            ["refresh_token"] = refreshToken,
        };
    }
}

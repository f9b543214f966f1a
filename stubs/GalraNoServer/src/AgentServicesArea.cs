// Stand-in for the GalraNo cloud platform (not the real service): the device-management routes of the
// agent services (077): activation by code, tokens and their refresh, the device's hardware list, and
// device logs. Activation codes are the "activationCodes" collection ({ code }); hardware is the
// "hardwares" collection ({ deviceId, hardwareId, name, config }); logs go to the "logs" collection.
// Only the access token last issued to a device is accepted from it (CallerDevice).
using System.Buffers.Text;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GalraNoServer;

internal static class AgentServicesArea
{
    private const string Prefix = DeviceManagementArea.Prefix;

    /// <summary>The current access token of each device, by device id.</summary>
    private const string AccessTokens = "accessTokens";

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

    /// <summary>
    /// The device whose current access token the request carries ("Device &lt;token&gt;", or "Bearer &lt;token&gt;" from
    /// the 0xx clients' AgentAuthorizationHeaderHandler); null for a token not issued here or already replaced.
    /// </summary>
    public static Guid? CallerDevice(HttpRequest request, MemoryStore store)
    {
        var token = request.Headers.Authorization.ToString().Split(' ', 2);
        return token.Length == 2 && (token[0] is "Device" or "Bearer") && token[1].Length > 0
            ? store.Collection(Prefix, AccessTokens).Values.Where(t => Json.GetString(t, "accessToken") == token[1]).Select(t => Json.GetGuid(t, "id")).FirstOrDefault()
            : null;
    }

    /// <summary>
    /// A new access token, which replaces the device's earlier one, and a new single-use refresh token. The access
    /// token is an unsigned JWT (alg none) with the device id as "sub" and its expiry as "exp".
    /// </summary>
    private static JsonObject Tokens(MemoryStore store, Guid deviceId)
    {
        const int lifetime = 3600;
        var refreshToken = Guid.NewGuid().ToString("N");
        store.Add(Prefix, "refreshTokens", new JsonObject { ["deviceId"] = deviceId.ToString(), ["refreshToken"] = refreshToken });
        var claims = new JsonObject
        {
            ["sub"] = deviceId.ToString(), ["jti"] = Guid.NewGuid().ToString("N"),
            ["exp"] = DateTimeOffset.UtcNow.AddSeconds(lifetime).ToUnixTimeSeconds(),
        };
        var accessToken = Base64Url.EncodeToString("{\"alg\":\"none\",\"typ\":\"JWT\"}"u8) + "."
                          + Base64Url.EncodeToString(Encoding.UTF8.GetBytes(claims.ToJsonString())) + ".";
        store.Upsert(Prefix, AccessTokens, deviceId, new JsonObject { ["accessToken"] = accessToken });
        return new JsonObject
        {
            ["token_type"] = "Device",
            ["access_token"] = accessToken,
            ["expires_in"] = lifetime,
            ["refresh_token"] = refreshToken,
        };
    }
}

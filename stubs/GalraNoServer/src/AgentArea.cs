// Stand-in for the GalraNo cloud platform (not the real service): the routes the agent itself calls
// with its "Device <token>" authorization (110 GalraNoDeviceManagementClient,
// GalraNoCredentialsManagementClient). Device variables are the device-management "deviceVariables"
// collection; credentials are the credentials-management "credentials" collection.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace GalraNoServer;

internal static class AgentArea
{
    public const string CredentialsPrefix = "credentials-management";

    public static void Map(WebApplication app)
    {
        var devices = app.MapGroup(DeviceManagementArea.Prefix).AddEndpointFilter(RequireDeviceToken);

        devices.MapGet("devices/{id:guid}/variables", (Guid id, MemoryStore store) => Results.Json(new JsonObject
        {
            ["items"] = new JsonArray(store.Collection(DeviceManagementArea.Prefix, "deviceVariables").Values
                .Where(v => Json.GetGuid(v, "deviceId") == id).Select(v => v.DeepClone()).ToArray()),
        }));

        // Heartbeat: the last state per device is kept; the answer is the state record's id.
        devices.MapPost("devices/{id:guid}/states", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var state = await Json.ReadObject(request);
            state["id"] = id.ToString();
            store.Upsert(DeviceManagementArea.Prefix, "deviceStates", id, state);
            return Results.Json(id);
        });

        var credentials = app.MapGroup(CredentialsPrefix);
        credentials.MapGet("credentials/{id:guid}/auth-data", (Guid id, MemoryStore store) =>
        {
            var item = store.Find(CredentialsPrefix, "credentials", id);
            return item == null
                ? Results.NotFound()
                : Results.Json(new JsonObject
                {
                    ["clientId"] = Json.GetString(item, "clientId"),
                    ["secret"] = Json.GetString(item, "secret"),
                    ["url"] = Json.GetString(item, "url"),
                });
        }).AddEndpointFilter(RequireDeviceToken);
        // The access token stored on the credential (GalraNoCredentialsManagementClient.GetToken).
        credentials.MapGet("credentials/{id:guid}/token", (Guid id, MemoryStore store) =>
        {
            var item = store.Find(CredentialsPrefix, "credentials", id);
            return item == null ? Results.NotFound() : Results.Json(new JsonObject { ["token"] = Json.GetString(item, "token"), ["cookie"] = null });
        }).AddEndpointFilter(RequireDeviceToken);
        RestCollections.Map(credentials, CredentialsPrefix);
    }

    /// <summary>Refuses a caller without the current access token of a device (401).</summary>
    private static async ValueTask<object> RequireDeviceToken(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
    {
        var request = context.HttpContext.Request;
        if (AgentServicesArea.CallerDevice(request, request.HttpContext.RequestServices.GetRequiredService<MemoryStore>()) == null)
        {
            return Results.Unauthorized();
        }

        return await next(context);
    }
}

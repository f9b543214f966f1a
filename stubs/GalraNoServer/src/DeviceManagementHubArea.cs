// Stand-in for the GalraNo platform's push channel (not the real service): the device-management SignalR hub the
// agent's DeviceManagementClientSignalRHostedService connects to (keeping the results the agent sends back), and a
// route that lets a test push a handler call.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;

namespace GalraNoServer;

public static class DeviceManagementHubArea
{
    public const string HubPath = DeviceManagementArea.Prefix + "/devicemanagement-hub";

    /// <summary>Adds SignalR; the returned action maps the hub and POST {Prefix}/test/push/{method} (body: JSON array of arguments).</summary>
    public static Action<WebApplication> Register(IServiceCollection services)
    {
        services.AddSignalR();
        return app =>
        {
            app.MapHub<DeviceManagementHub>("/" + HubPath);
            app.MapPost("/" + DeviceManagementArea.Prefix + "/test/push/{method}", async (string method, JsonElement[] args, IHubContext<DeviceManagementHub> hub) =>
            {
                await hub.Clients.All.SendCoreAsync(method, args.Cast<object>().ToArray());
                return Results.Ok();
            });
        };
    }
}

/// <summary>
/// The agent subscribes with its device id after connecting, and answers the pushes that wait for a result
/// (RequestLastStoredDeviceScreenshot, ResetDeviceMonitors, IsContentPreviewPlaying) with the id of the waiting request:
/// each result is kept as the "hubResults" record of that id ({ result }, GET device-management/hubResults/{id}).
/// </summary>
public class DeviceManagementHub(MemoryStore store) : Hub
{
    public Task Subscribe(Guid deviceId) => Groups.AddToGroupAsync(Context.ConnectionId, deviceId.ToString());

    public void SetBoolResult(bool result, Guid taskCompletionSourceId) => Keep(result, taskCompletionSourceId);

    public void SetResetDeviceMonitorsResult(JsonElement result, Guid taskCompletionSourceId) => Keep(result, taskCompletionSourceId);

    public void SetIsContentPreviewPlayingResult(bool result, Guid taskCompletionSourceId) => Keep(result, taskCompletionSourceId);

    private void Keep(object result, Guid taskCompletionSourceId) =>
        store.Upsert(DeviceManagementArea.Prefix, "hubResults", taskCompletionSourceId, new JsonObject { ["result"] = JsonSerializer.SerializeToNode(result) });
}

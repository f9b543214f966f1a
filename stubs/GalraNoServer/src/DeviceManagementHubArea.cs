// Stand-in for the GalraNo platform's push channel (not the real service): the device-management SignalR hub the
// agent's DeviceManagementClientSignalRHostedService connects to, and a route that lets a test push a handler call.
using System.Text.Json;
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

/// <summary>The agent subscribes with its device id after connecting.</summary>
public class DeviceManagementHub : Hub
{
    public Task Subscribe(Guid deviceId) => Groups.AddToGroupAsync(Context.ConnectionId, deviceId.ToString());
}

// Stand-in for the GalraNo cloud platform (not the real service): builds and starts the in-memory app.
// Each platform service answers under its own path prefix, the same default paths the agent's
// GalraNoUrlHelper appends to GalraNoClient.BaseUrl (file-storage, device-management, ...).
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GalraNoServer;

public static class GalraNoServerHost
{
    private static readonly Dictionary<string, WebApplication> Apps = new();

    /// <summary>Path prefixes of the areas, relative to the base URL.</summary>
    public static readonly string[] AreaPrefixes =
    {
        FileStorageArea.Prefix + "/",
        DeviceManagementArea.Prefix + "/",
        UserManagementArea.Prefix + "/",
        EventsManagementArea.Prefix + "/",
        ScheduleManagementArea.Prefix + "/",
        ProjectManagementArea.Prefix + "/",
        WayFindingArea.Prefix + "/",
    };

    /// <summary>
    /// Starts a new server with its own empty store on 127.0.0.1:<paramref name="port"/> (0 = any free port)
    /// and returns its base URL with a trailing slash, e.g. http://127.0.0.1:5005/.
    /// </summary>
    public static string Start(int port)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, port));
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddSingleton<MemoryStore>();
        var mapDeviceManagementHub = DeviceManagementHubArea.Register(builder.Services);

        var app = builder.Build();
        FileStorageArea.Map(app.MapGroup(FileStorageArea.Prefix));
        DeviceManagementArea.Map(app.MapGroup(DeviceManagementArea.Prefix));
        UserManagementArea.Map(app.MapGroup(UserManagementArea.Prefix));
        EventsManagementArea.Map(app.MapGroup(EventsManagementArea.Prefix));
        ParkingManagementArea.Map(app.MapGroup(ParkingManagementArea.Prefix));
        RoomBookingArea.Map(app.MapGroup(RoomBookingArea.Prefix));
        OrderManagementArea.Map(app.MapGroup(OrderManagementArea.Prefix));
        ScheduleManagementArea.Map(app.MapGroup(ScheduleManagementArea.Prefix));
        ProjectManagementArea.Map(app.MapGroup(ProjectManagementArea.Prefix));
        WayFindingArea.Map(app.MapGroup(WayFindingArea.Prefix));
        AgentArea.Map(app);
        AgentServicesArea.Map(app);
        ThirdPartyAreas.Map(app);
        mapDeviceManagementHub(app);

        app.StartAsync().GetAwaiter().GetResult();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        var baseUrl = $"http://127.0.0.1:{new Uri(address).Port}/";
        lock (Apps)
        {
            Apps[baseUrl] = app;
        }

        return baseUrl;
    }

    /// <summary>Stops the server that <see cref="Start"/> returned <paramref name="baseUrl"/> for.</summary>
    public static void Stop(string baseUrl)
    {
        WebApplication app;
        lock (Apps)
        {
            if (!Apps.Remove(baseUrl, out app))
            {
                return;
            }
        }

        app.StopAsync().GetAwaiter().GetResult();
        app.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    /// <summary>Stops every server started by <see cref="Start"/>.</summary>
    public static void StopAll()
    {
        string[] apps;
        lock (Apps)
        {
            apps = Apps.Keys.ToArray();
        }

        foreach (var baseUrl in apps)
        {
            Stop(baseUrl);
        }
    }

    internal static void WaitForShutdown()
    {
        WebApplication app;
        lock (Apps)
        {
            app = Apps.Values.Last();
        }

        app.WaitForShutdown();
    }
}

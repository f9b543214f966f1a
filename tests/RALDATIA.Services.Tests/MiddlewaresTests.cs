using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Services.Middlewares;
using Xunit;

namespace RALDATIA.Services.Tests;

/// <summary>The agent's web middlewares in a Kestrel app on 127.0.0.1 port 0, in the order Startup uses them.</summary>
public class MiddlewaresTests
{
    private static async Task<(WebApplication App, HttpClient Client)> Start(Action<WebApplication> use, Action<IServiceCollection> services = null)
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, 0));
        services?.Invoke(builder.Services);
        var app = builder.Build();
        use(app);
        app.Run(context => context.Response.WriteAsync("agent route"));
        await app.StartAsync();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        return (app, new HttpClient { BaseAddress = new Uri(address) });
    }

    [Fact]
    public async Task BlockHttp_OverPlainHttp_OnlyDiscoverGetsThrough()
    {
        var (app, client) = await Start(a => a.UseMiddleware<BlockHttpMiddleware>());
        await using var _ = app;

        var discover = await client.GetAsync("discover");
        var other = await client.GetAsync("api/devices");
        var lookalike = await client.GetAsync("discovery");

        Assert.Equal("agent route", await discover.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, other.StatusCode);
        Assert.Equal($"Method not found. To discover application url call: http://{client.BaseAddress!.Authority}/discover", await other.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, lookalike.StatusCode);
    }

    [Fact]
    public async Task PlatformProxy_ForwardsAllowedServicesWithDeviceToken_AndRefusesOthers()
    {
        using var platform = new Platform();
        await platform.Post("device-management/deviceVariables", new { deviceId = platform.DeviceId, name = "room" });
        var proxyClient = new PlatformProxyClient(platform.Settings, platform.Device,
            () => new GalraNoBaseClient(platform.BaseUrl, platform.Device, null));
        var (app, client) = await Start(a => a.UseMiddleware<PlatformProxyMiddleware>(),
            s => s.AddSingleton<IPlatformProxyClient>(proxyClient));
        await using var _ = app;

        var variables = await client.GetAsync($"api/platform/device-management/devices/{platform.DeviceId}/variables");
        var unlisted = await client.GetAsync("api/platform/telemetry/x");
        var local = await client.GetAsync("api/other");

        Assert.Equal(HttpStatusCode.OK, variables.StatusCode);
        Assert.Contains("\"room\"", await variables.Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.NotFound, unlisted.StatusCode);
        Assert.Equal("'telemetry' is not a proxied platform service.", await unlisted.Content.ReadAsStringAsync());
        Assert.Equal("agent route", await local.Content.ReadAsStringAsync());
    }
}

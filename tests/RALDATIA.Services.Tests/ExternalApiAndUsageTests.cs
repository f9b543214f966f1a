using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Services.Implementations;
using RALDATIA.Services.WebApiListener;
using Unity;
using Xunit;

namespace RALDATIA.Services.Tests;

public class ExternalApiAndUsageTests
{
    /// <summary>
    /// There is no Key.xml (none is ever made): the external API's token check, as ListenerManager
    /// configures it, cannot get its key, so authenticating any token fails and the call is refused.
    /// (The listener itself does not start here: MVC's controller discovery in RALDATIA.Services.dll
    /// meets its WPF windows, and WPF is not on this system.)
    /// </summary>
    [Fact]
    public async Task ExternalApi_WithoutKeyXml_RefusesEveryToken()
    {
        using var platform = new Platform();
        var plugins = new PluginsRunner(new UnityContainer());
        plugins.LoadPlugins();
        var host = new ServiceCollection()
            .AddSingleton(new GalraNoUrlHelper(platform.Settings))
            .AddSingleton(Fake<IDeviceManager>.Create(_ => { }))
            .AddSingleton<IPluginsRunner>(plugins)
            .BuildServiceProvider();
        var services = new ServiceCollection().AddLogging();
        new ListenerManager(host, plugins, platform.Settings).ConfigureServices(services);
        var api = services.BuildServiceProvider();
        var context = new DefaultHttpContext { RequestServices = api };
        context.Request.Headers.Authorization = "Bearer any.token.here";

        Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "Key.xml")));
        var refused = await Assert.ThrowsAsync<FileNotFoundException>(() => context.AuthenticateAsync());
        Assert.Equal("RSA XML public key file not found.", refused.Message);
        Assert.False(context.User.Identity?.IsAuthenticated ?? false);
    }

    [Fact]
    public async Task UsageService_SamplesCpuMemoryAndUptime()
    {
        var usage = new UsageService();
        try
        {
            await Agent.Until(() => usage.GetCpuUsage() != null);

            Assert.InRange(usage.GetCpuUsage()!.Value, (byte)0, (byte)100);
            Assert.InRange(usage.GetCpuPeak()!.Value, usage.GetCpuUsage()!.Value, (byte)100);
            Assert.InRange(usage.GetPhysicalMemoryUsage()!.Value, 1, usage.GetPhysicalMemorySize());
            Assert.True(usage.GetPlayerMemoryUsage() > 0);
            Assert.True(usage.GetSystemUpTime() > TimeSpan.Zero);
        }
        finally
        {
            usage.Shutdown();
        }
    }
}

using System.Net.Http.Json;
using GalraNoServer;
using PubSub;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Services;
using RALDATIA.Services.Implementations;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace RALDATIA.Plugins.Tests;

/// <summary>
/// The agent's start-up as far as the plug-ins need it: its Unity registrations, devices.xml through
/// DeviceManager, the Quartz scheduler with jobs from the container, the platform stand-in on
/// 127.0.0.1 port 0, and 077 PluginsRunner loading Plugins/&lt;Name&gt;/RALDATIA.Plugin.*.dll.
/// </summary>
public sealed class Agent : IAsyncLifetime
{
    public const string RoomId = "6f1f2a8e-3c4b-4d5e-9f00-112233445566";
    private readonly string _settingsFile = Path.Combine(Path.GetTempPath(), $"appsettings-{Guid.NewGuid():N}.json");

    public string BaseUrl { get; private set; }
    public HttpClient Platform => new() { BaseAddress = new Uri(BaseUrl) };
    public UnityContainer Container { get; } = new();
    public PluginsRunner Runner { get; private set; }
    public IDeviceManager Devices { get; private set; }
    public Quartz.IScheduler Scheduler { get; private set; }
    public string CheckInFile { get; } = Path.Combine(Path.GetTempPath(), $"checkin-{Guid.NewGuid():N}.csv");

    /// <summary>Device variables as the platform sets them (name -> value).</summary>
    public Dictionary<string, string> Variables { get; } = new()
    {
        ["order_station_end_of_day_cron"] = "0 0 3 * * ?",
        ["device_location_ID"] = Guid.NewGuid().ToString(),
    };

    public async Task InitializeAsync()
    {
        BaseUrl = GalraNoServerHost.Start(0);
        // The plug-ins' platform data, before the plug-ins start.
        await Post("parking-management/hardwareItems", new { gateId = Gate, entrance = true, deviceHardwareType = 0, deviceHardwareName = "plates" });
        await Post("parking-management/hardwareItems", new { gateId = Gate, entrance = true, deviceHardwareType = 1, deviceHardwareName = "scanner" });
        await Post("parking-management/hardwareItems", new { gateId = Gate, entrance = true, deviceHardwareType = 2, deviceHardwareName = "lock" });
        await Post("order-management/paymentTerminals", new { terminalId = "56094997", lastReceiptNumber = 41 });

        var settings = new AppSettingsProvider(_settingsFile);
        settings.SetValue("GalraNoClient.BaseUrl", BaseUrl);
        settings.SetValue("Parking.Enabled", true);
        settings.SetValue("Plugins.CheckIn.FilePath", CheckInFile);

        var c = Container;
        c.RegisterInstance<IUnityContainer>(c);
        c.RegisterInstance<IAppSettingsProvider>(settings);
        c.RegisterType<IClassFactory, ContainerClassFactory>(new ContainerControlledLifetimeManager());
        c.RegisterType<IDeviceFactory, DeviceFactory>(new ContainerControlledLifetimeManager());
        c.RegisterType<IDeviceManager, DeviceManager>(new ContainerControlledLifetimeManager());
        var hub = new Hub();
        c.RegisterInstance<IPublisher>(new Publisher(hub));
        c.RegisterInstance<ISubscriber>(new Subscriber(hub));
        c.RegisterType<IHealthService, HealthService>(new ContainerControlledLifetimeManager());
        c.RegisterType<GalraNoUrlHelper>();
        var deviceId = Guid.NewGuid();
        var tokens = await Platform.GetFromJsonAsync<System.Text.Json.Nodes.JsonObject>($"device-management/devices/{deviceId}/tokens");
        c.RegisterInstance(Fake<ICommunicationDataProvider>.Create(v =>
        {
            v["DeviceId"] = deviceId;
            v["AccessToken"] = (string)tokens!["access_token"];
            v["IsApplicationOnlineMode"] = true;
            v["CanCommunicateToPlatform"] = true;
        }));
        c.RegisterType<IFailedRequestsService, FailedRequestsService>(new ContainerControlledLifetimeManager());
        c.RegisterInstance(Fake<IDeviceInfoProvider>.Create(v =>
        {
            v["GetDeviceVariableValue"] = (Func<string, string, string>)((name, _) => Variables.GetValueOrDefault(name));
            v["TryGetDeviceVariableValueAsGuid"] = (Func<string, Guid>)(name => Guid.TryParse(Variables.GetValueOrDefault(name), out var id) ? id : Guid.Empty);
            v["DeviceVariables"] = new[]
            {
                new DeviceVariable { PluginName = "roomBooking", Name = "room_ID", Values = new Dictionary<string, object> { ["en"] = RoomId } },
            };
        }));
        c.RegisterInstance(Fake<INotificationManager>.Create(v => v["StationDoorStateChanged"] = (Func<Guid, bool, Task>)((_, _) => Task.CompletedTask)));
        c.RegisterType<ICredentialsManagementClient, GalraNoCredentialsManagementClient>(new ContainerControlledLifetimeManager());

        Scheduler = await new StdSchedulerFactory(new System.Collections.Specialized.NameValueCollection
        {
            ["quartz.scheduler.instanceName"] = "plugins-" + Guid.NewGuid().ToString("N"),
        }).GetScheduler();
        Scheduler.JobFactory = new ContainerJobFactory(c);
        await Scheduler.Start();
        c.RegisterInstance(Scheduler);

        Devices = c.Resolve<IDeviceManager>();
        await Devices.LoadDevices();

        Runner = new PluginsRunner(c);
        Runner.LoadPlugins();
        Runner.RunPlugins();
    }

    public static readonly Guid Gate = Guid.NewGuid();

    public async Task Post(string url, object body) => (await Platform.PostAsJsonAsync(url, body)).EnsureSuccessStatusCode();

    /// <summary>Waits for a condition that background work of the plug-ins makes true.</summary>
    public static async Task Until(Func<Task<bool>> condition, int timeoutMs = 10000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        while (!await condition())
        {
            Assert.True(DateTime.UtcNow < end, "condition not met in time");
            await Task.Delay(20);
        }
    }

    public async Task DisposeAsync()
    {
        Runner?.StopPlugins();
        await Scheduler.Shutdown();
        // Devices stay loaded: 092 StationManager's lock-check loop runs until the process ends (Stop does not
        // end it) and would throw on unloaded devices, as in the agent, which unloads them only on exit.
        GalraNoServerHost.Stop(BaseUrl);
        File.Delete(_settingsFile);
        File.Delete(CheckInFile);
    }

    private sealed class ContainerClassFactory(IUnityContainer container) : IClassFactory
    {
        public object Create(Type type) => container.Resolve(type);
        public T Resolve<T>() => container.Resolve<T>();
    }

    private sealed class ContainerJobFactory(IUnityContainer container) : IJobFactory
    {
        public IJob NewJob(TriggerFiredBundle bundle, Quartz.IScheduler scheduler) => (IJob)container.Resolve(bundle.JobDetail.JobType);
        public void ReturnJob(IJob job) { }
    }
}

[CollectionDefinition(nameof(Agent))]
public class AgentCollection : ICollectionFixture<Agent>
{
}

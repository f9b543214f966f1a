using System.ComponentModel.Composition.Hosting;
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Xml.Linq;
using AutoMapper;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Interfaces;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.WayFinding.Abstractions.Models;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.UserManagement.Models.Clients;
using GalraNo.EventsManagement.Abstractions.Clients;
using Devices.Stubs;
using GalraNoServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using PubSub;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.HostedServices;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using RALDATIA.Agent.SignalR;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Services;
using RALDATIA.Services.Implementations;
using Unity;
using Unity.Lifetime;
using Unity.Microsoft.DependencyInjection;
using GalraNo.ScheduleManagement.Abstractions.Models;
using RALDATIA.Agent.BusinessLogic;
using RALDATIA.Agent.Mapping;
using RALDATIA.Agent.Services.Automation;
using RALDATIA.Agent.Shared.Clients;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Player.EmbeddedBrowser;
using RALDATIA.Services.ExternalCommands;
using RALDATIA.Services.Helpers;
using IUserManagementClient = RALDATIA.Agent.Shared.Interfaces.IUserManagementClient;
using Xunit;
using IScheduler = RALDATIA.Agent.Shared.Interfaces.IScheduler;

// devices.xml beside the program and the agent's static folders are shared by the tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALDATIA.Agent.Web.Tests;

/// <summary>
/// The agent's web app as Bootstrapper.Run builds it (WebApplication, Unity service provider, Startup's
/// ConfigureServices and Configure) on 127.0.0.1:0, over a container with Bootstrapper.CreateContainer's
/// registrations that have no WPF type (its windows and the 068 content players are left out), the emulators
/// of devices.xml and the platform stand-in. Offline mode, as the settings say; <see cref="OnlineAgentHost"/> runs online.
/// Either way only what Bootstrapper registers in that mode is registered.
/// </summary>
public class AgentHost : IAsyncLifetime
{
    protected virtual bool OnlineMode => false;

    public string PlatformUrl { get; } = GalraNoServerHost.Start(0);
    public Guid DeviceId { get; } = Guid.NewGuid();
    public MaxBotixSonar Sonar { get; } = new();
    public Hub Hub { get; } = new();
    public UnityContainer Container { get; } = new();
    public WebApplication App { get; private set; }
    public string Url { get; private set; }
    public HttpClient Http { get; private set; }
    public IDeviceManager Devices => Container.Resolve<IDeviceManager>();

    private string settingsPath;

    public async Task InitializeAsync()
    {
        settingsPath = Path.Combine(Path.GetTempPath(), "agent-web-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(settingsPath, $$"""{ "Application.OnlineMode": {{(OnlineMode ? "true" : "false")}}, "Application.DeviceId": "{{DeviceId}}", "GalraNoClient.BaseUrl": "{{PlatformUrl.TrimEnd('/')}}" }""");
        var settings = new AppSettingsProvider(settingsPath);
        settings.SetValue(DeviceManager.CheckDevicesIntervalMSec, 0);
        FilesHelper.RendererFolderPath = Folder("Renderer");
        FilesHelper.FilesFolderPath = Folder("Files");
        FilesHelper.FoldersFolderPath = Folder("Folders");
        FilesHelper.ProjectsFolderPath = Folder("Projects");
        FilesHelper.WayFindingsFolderPath = Folder("WayFindings");
        FilesHelper.PlaylistsFolderPath = Folder("Playlists");
        FilesHelper.ShowBoardsFolderPath = Folder("ShowBoards");

        var c = Container;
        c.RegisterInstance<IUnityContainer>(c);
        c.RegisterInstance<ILoggerFactory>(LoggerFactory.Create(_ => { }));
        c.RegisterFactory(typeof(ILogger<>), (u, t, _) =>
            Activator.CreateInstance(typeof(Logger<>).MakeGenericType(t.GenericTypeArguments[0]), u.Resolve<ILoggerFactory>()));
        c.RegisterInstance<IAppSettingsProvider>(settings);
        c.RegisterInstance<IPublisher>(new Publisher(Hub));
        c.RegisterInstance<ISubscriber>(new Subscriber(Hub));
        void S<TFrom, TTo>() where TTo : TFrom => c.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        S<IClassFactory, UnityClassFactory>();
        S<IDeviceFactory, DriversFactory>();
        S<IDeviceManager, DeviceManager>();
        S<IObjectsRepository<Playlist>, ObjectsRepository<Playlist>>();
        S<IObjectsRepository<ShowBoard>, ObjectsRepository<ShowBoard>>();
        S<IObjectsRepository<PublishedWayFindingDto>, ObjectsRepository<PublishedWayFindingDto>>();
        S<IObjectsRepository<PublishedProjectDto>, ObjectsRepository<PublishedProjectDto>>();
        S<IObjectsRepository<FolderDto>, ObjectsRepository<FolderDto>>();
        S<IShowBoardsRepository, ShowBoardsRepository>();
        S<IPlaylistsRepository, PlaylistsRepository>();
        S<IWayFindingRepository, WayFindingRepository>();
        S<IFilesRepository, FilesRepository>();
        S<IProjectsRepository, ProjectsRepository>();
        S<IFoldersRepository, FoldersRepository>();
        S<IPrintQueueRepository, PrintQueueRepository>();
        S<IScheduler, Scheduler>();
        c.RegisterFactory<IDeviceStatusProvider>(u => u.Resolve<IScheduler>(), new ContainerControlledLifetimeManager());
        S<INotificationManager, NotificationManager>();
        S<IUserInteractionService, UserInteractionService>();
        S<IExternalApplicationsManager, ExternalApplicationsManager>();
        S<IPopupWindowManager, PopupWindowManager>();
        S<IAutomateAuthService, AutomateAuthService>();
        c.RegisterType<IHttpClient, HttpClientImplementation>();
        S<IHealthService, HealthService>();
        c.RegisterType<IHealthCheckService, HealthCheckService>();
        S<IDeviceEventReporter, DeviceEventReporter>();
        S<IHardwareService, HardwareService>();
        S<IUserManagementClient, GalraNoUserManagementClient>();
        S<IDeviceManagementClient, GalraNoDeviceManagementClient>();
        S<IScheduleManagementClient, GalraNoScheduleManagementClient>();
        S<IProjectsManagementClient, GalraNoProjectsManagementClient>();
        S<IFileStorageClient, GalraNoFileStorageClient>();
        S<IWayFindingsClient, GalraNoWayFindingsClient>();
        S<ICredentialsManagementClient, GalraNoCredentialsManagementClient>();
        S<IUsageService, UsageService>();
        S<IRendererVersionManager, RendererVersionManager>();
        S<IEmbeddedBrowsersManager, EmbeddedBrowsersManager>();
        c.RegisterType<IEmbeddedBrowsersHost, EmbeddedBrowsersHost>();
        S<IKeyboardCallerCheckService, KeyboardCallerCheckService>();
        S<IVirtualKeyboardService, VirtualKeyboardService>();
        c.RegisterType<IActivationService, ActivationService>();
        if (OnlineMode)
        {
            S<SendLogsService, SendLogsService>();
            S<IDeviceLogsExporter, DeviceLogsExporter>();
            S<IHeartBeatService, HeartBeatService>();
            S<IScreenShotService, ScreenShotService>();
        }
        else
        {
            c.RegisterInstance<SendLogsService>(null);
            c.RegisterInstance<IHeartBeatService>(null);
        }

        S<IScreenLockService, ScreenLockService>();
        S<IDownloadQueue, DownloadQueue>();
        S<IDownloadService, DownloadService>();
        S<IUpdateService, UpdateService>();
        c.RegisterFactory<IUpdateStatusProvider>(u => u.Resolve<IUpdateService>(), new ContainerControlledLifetimeManager());
        S<IFailedRequestsService, FailedRequestsService>();
        S<IHistoryService, HistoryService>();
        S<ISettingsService, SettingsService>();
        S<IDeviceInfoProvider, DeviceInfoProvider>();
        c.RegisterFactory<ISettingsProvider>(u => u.Resolve<IDeviceInfoProvider>(), new ContainerControlledLifetimeManager());
        S<IDeviceInfoManager, DeviceInfoManager>();
        S<IPlannedScheduleService, PlannedScheduleService>();
        S<IPrintService, PrintService>();
        S<ICryptoService, CryptoService>();
        S<IRecognitionService, RecognitionService>();
        S<RALDATIA.Agent.RecognitionClient.IRecognitionClient, RecognitionClient.RecognitionClient>();
        foreach (var name in new[] { "CleanupService", "FilesService" }) // internal classes of the agent
        {
            var type = typeof(Startup).Assembly.GetType("RALDATIA.Agent.Services." + name)!;
            c.RegisterType(type.GetInterfaces()[0], type, new ContainerControlledLifetimeManager());
        }
        S<ICommunicationDataManager, CommunicationDataManager>();
        c.RegisterFactory<ICommunicationDataProvider>(u => u.Resolve<ICommunicationDataManager>(), new ContainerControlledLifetimeManager());
        c.RegisterFactory<IRefreshTokenStorage>(u => u.Resolve<IDeviceInfoProvider>(), new ContainerControlledLifetimeManager());
        GalraNoBaseClient Base(IUnityContainer u, Func<GalraNoUrlHelper, string> url) // Bootstrapper.CreateGalraNoBaseClient
        {
            var baseUrl = url(u.Resolve<GalraNoUrlHelper>());
            var client = new GalraNoBaseClient(baseUrl, u.Resolve<ICommunicationDataProvider>(), u.Resolve<IFailedRequestsService>());
            client.GalraNoClient.HttpClient.BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/");
            return client;
        }
        c.RegisterFactory<IPlatformProxyClient>(u => new PlatformProxyClient(settings, u.Resolve<ICommunicationDataProvider>(),
            () => Base(u, h => h.GetBaseUrl())), new ContainerControlledLifetimeManager());
        if (OnlineMode)
        {
            c.RegisterFactory<GalraNo.FileStorage.Abstractions.Clients.IFilesClient>(u => new GalraNo.FileStorage.Client.FilesClient(
                Base(u, h => h.GetFileStorageUrl()).GalraNoClient.HttpClient, u.Resolve<ILogger<GalraNo.FileStorage.Client.FilesClient>>()), new ContainerControlledLifetimeManager());
            c.RegisterFactory<ICompaniesClient>(u => new GalraNo.UserManagement.Clients.CompaniesClient(
                Base(u, h => h.GetUserManagementUrl()).GalraNoClient.HttpClient, u.Resolve<ICustomMemoryCache>()), new ContainerControlledLifetimeManager());
            c.RegisterFactory<IDeviceClient>(u => new GalraNo.DeviceManagement.Client.DeviceClient(
                Base(u, h => h.GetDeviceManagementUrl()).GalraNoClient.HttpClient), new ContainerControlledLifetimeManager());
            c.RegisterFactory<IPrintDocumentsClient>(u => new GalraNo.DeviceManagement.Client.PrintDocumentsClient(
                Base(u, h => h.GetDeviceManagementUrl()).GalraNoClient.HttpClient), new ContainerControlledLifetimeManager());
            c.RegisterFactory<IVisitorsQueuesClient>(u => new GalraNo.EventsManagement.Client.VisitorsQueuesClient(
                Base(u, h => h.GetEventsManagementUrl()).GalraNoClient.HttpClient), new ContainerControlledLifetimeManager());
            c.RegisterFactory<IEventsClient>(u => new GalraNo.EventsManagement.Client.EventsClient(
                Base(u, h => h.GetEventsManagementUrl()).GalraNoClient.HttpClient), new ContainerControlledLifetimeManager());
            c.RegisterFactory<ICallLogsClient>(u => new GalraNo.UserManagement.Client.CallLogsClient(
                Base(u, h => h.GetUserManagementUrl()).GalraNoClient.HttpClient), new ContainerControlledLifetimeManager());
            c.RegisterSingleton<GalraNo.UserManagement.Models.Clients.CompanySettingsManager>();
        }

        S<ICustomMemoryCache, CustomMemoryCache>();
        c.RegisterType<IPluginSyncService, PluginSyncService>();
        S<IPluginLicenseService, PluginLicenseService>();
        S<IWindowsLockService, WindowsLockService>();
        S<ILivenessService, LivenessService>();
        c.RegisterFactory<IMemoryCache>(_ => new MemoryCache(new MemoryCacheOptions()), FactoryLifetime.Singleton);
        c.RegisterInstance(new MapperConfiguration(m => // Bootstrapper.CreateContainer's maps
        {
            m.AllowNullCollections = true;
            m.CreateMap<PriorityContentForDeviceDto, PriorityContent>();
            m.CreateMap<PlaylistItemDto, PublishedPlaylistItemDto>();
            m.CreateMap<PlaylistDto, PublishedPlaylistDto>();
            m.CreateMap<ShowBoardDto, PublishedShowBoardDto>();
            m.CreateMap<PublishedScheduleItemDto, ScheduleItem>();
            m.AddProfile<EmbeddedBrowsersProfile>();
        }).CreateMapper());
        var plugins = c.Resolve<PluginsRunner>();
        c.RegisterInstance<IPluginsSearcher>(plugins);
        c.RegisterInstance(plugins);
        c.RegisterInstance(c.Resolve<CommandsProcessor>());

        // The serial proximity sensor's port is made now: its device joins devices.xml (stubs/Devices answers on the other end).
        var devicesXml = XDocument.Load(DeviceManager.GetDevicesFilePath());
        devicesXml.Root!.Elements().Where(d => (string)d.Attribute("InstanceName") == "proximity").Remove();
        devicesXml.Root.Add(XElement.Parse($"""
            <Device Id="00000000-7B62-48BB-A09A-6A00FB1C0033" InstanceName="proximity" Type="RALDATIA.ProximitySensors.MaxBotix.MaxBotix, RALDATIA.ProximitySensors.MaxBotix"><Options PortName="{Sonar.PortName}" /></Device>
            """));
        devicesXml.Save(DeviceManager.GetDevicesFilePath());

        // Bootstrapper.Run's start-up steps before the web app.
        if (OnlineMode)
        {
            typeof(Startup).Assembly.GetType("RALDATIA.Agent.Services.CleanupService")!.GetMethod("CleanupRuntimeDataIfNecessary")!
                .Invoke(null, [DeviceId, c.Resolve<GalraNoUrlHelper>().GetBaseUrl()]);
        }

        ((DeviceInfoProvider)c.Resolve<IDeviceInfoProvider>()).Initialize();
        ((FailedRequestsService)c.Resolve<IFailedRequestsService>()).ReadStoredData();
        c.Resolve<IFilesRepository>().Initialize();
        c.Resolve<IProjectsRepository>().Initialize();
        c.Resolve<IWayFindingRepository>().Initialize();
        c.Resolve<IFoldersRepository>().Initialize();
        await Devices.LoadDevices();
        if (OnlineMode)
        {
            // GetOnlineConfiguration; of DeviceInfoManager.Init only its configuration read, since its hardware step
            // would replace devices.xml by the platform's (empty) hardware list. The platform holds one variable.
            using var platform = new HttpClient { BaseAddress = new Uri(PlatformUrl) };
            await platform.PostAsJsonAsync("device-management/deviceVariables", new { deviceId = DeviceId, name = "greeting", type = 1, values = new { en = "Welcome" } });
            var communication = c.Resolve<ICommunicationDataManager>();
            await communication.RequestTokensIfNecessary(DeviceId);
            await communication.Init(CancellationToken.None);
            communication.IsApplicationOnlineMode = true;
            await c.Resolve<IDeviceInfoProvider>().GetInitialDeviceInfo();
        }

        plugins.LoadPlugins();

        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ApplicationName = typeof(Startup).Assembly.GetName().Name });
        builder.Host.UseUnityServiceProvider(c);
        builder.Logging.ClearProviders();
        builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, 0));
        // The entry assembly's part (the agent's own controllers), whose types are read as far as they load:
        // RALDATIA.Services.dll and the agent hold WPF windows, and WindowsBase is absent here.
        var parts = new ApplicationPartManager();
        parts.ApplicationParts.Add(new AssemblyPart(typeof(Startup).Assembly));
        parts.FeatureProviders.Add(new LoadableControllers());
        builder.Services.AddSingleton(parts);
        var startup = new Startup(builder.Configuration, settings, plugins);
        startup.ConfigureServices(builder.Services);
        // Online, the screenshot hosted service's screenshots are WPF (left out as the windows are).
        builder.Services.Remove(builder.Services.SingleOrDefault(d => d.ImplementationType == typeof(ScreenShotHostedService))!);
        App = builder.Build();
        startup.Configure(App, App.Environment);
        await App.StartAsync();

        var address = App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        Url = $"http://127.0.0.1:{new Uri(address).Port}";
        c.Resolve<IDeviceInfoProvider>().WebServerUrl = Url;
        Http = new HttpClient { BaseAddress = new Uri(Url) };
    }

    /// <summary>Sends "METHOD route [body]" (a JSON body, or name=value&amp;... as a form) and returns status and text.</summary>
    public async Task<(int Status, string Body)> Call(string call)
    {
        var parts = call.Split(' ', 3);
        var request = new HttpRequestMessage(new HttpMethod(parts[0]), parts[1]);
        if (parts.Length > 2)
        {
            request.Content = "{[\"".Contains(parts[2][0])
                ? new StringContent(parts[2], System.Text.Encoding.UTF8, "application/json")
                : new FormUrlEncodedContent(parts[2].Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]));
        }

        var response = await Http.SendAsync(request);
        return ((int)response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    public IAppSettingsProvider Settings => Container.Resolve<IAppSettingsProvider>();

    private static string Folder(string name) => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "agent-web", name)).FullName;

    public async Task DisposeAsync()
    {
        if (App != null) await App.StopAsync();
        await Devices.UnloadDevices();
        GalraNoServerHost.Stop(PlatformUrl);
        Sonar.Dispose();
        File.Delete(settingsPath);
    }

    /// <summary>DeviceFactory's MEF catalog over the drivers devices.xml names (its scan of every RALDATIA*.dll meets WPF types).</summary>
    private sealed class DriversFactory : DeviceFactory
    {
        public DriversFactory(IClassFactory classFactory) : base(classFactory)
        {
            var assemblies = XDocument.Load(DeviceManager.GetDevicesFilePath()).Descendants("Device")
                .Select(d => d.Attribute("Type")!.Value.Split(',')[1].Trim()).Distinct();
            var catalog = new AggregateCatalog(assemblies.Select(a => new AssemblyCatalog(Assembly.Load(a))));
            DevicesTypes = new CompositionContainer(catalog).GetExportedValues<IDeviceType>().ToList();
        }
    }

    private sealed class LoadableControllers : ControllerFeatureProvider, IApplicationFeatureProvider<ControllerFeature>
    {
        void IApplicationFeatureProvider<ControllerFeature>.PopulateFeature(IEnumerable<ApplicationPart> parts, ControllerFeature feature) =>
            PopulateFeature(parts.Select(p => p is AssemblyPart a ? new LoadablePart(a.Assembly) : p), feature);
    }

    private sealed class LoadablePart(Assembly assembly) : ApplicationPart, IApplicationPartTypeProvider
    {
        public override string Name => assembly.GetName().Name!;

        public IEnumerable<TypeInfo> Types
        {
            get
            {
                try { return assembly.DefinedTypes; }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).Select(t => t!.GetTypeInfo()); }
            }
        }
    }
}

public static class AgentHostExtensions
{
    public static async Task Until(Func<bool> condition, int timeoutMs = 10000)
    {
        var start = DateTime.UtcNow;
        while (!condition())
        {
            Assert.True((DateTime.UtcNow - start).TotalMilliseconds < timeoutMs, "Timed out.");
            await Task.Delay(20);
        }
    }
}

[CollectionDefinition(nameof(AgentHost))]
public class AgentHostCollection : ICollectionFixture<AgentHost>;

/// <summary>The agent in online mode, as activated: its token from the platform, its configuration read.</summary>
public sealed class OnlineAgentHost : AgentHost
{
    protected override bool OnlineMode => true;
}

[CollectionDefinition(nameof(OnlineAgentHost))]
public class OnlineAgentHostCollection : ICollectionFixture<OnlineAgentHost>;

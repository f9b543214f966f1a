/*
 * Starts and stops a desktop player agent. Run does its pre-flight checks and shows a splash
 * screen on the calling UI thread. It then moves to a thread-pool task, which sends any window
 * work back through the WPF dispatcher. That task installs exception handlers, applies HTTP
 * connection settings, builds the Unity container, initializes repositories, and handles
 * activation and online configuration. It then syncs and loads plugins, starts a Quartz scheduler
 * and an ASP.NET Core web API, shows the main window and starts background services. Run and
 * Shutdown share the container, plugins runner, scheduler, device notifications and cancellation
 * token source as fields, and Shutdown tears them down only once Run has set _initialized.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using Unity.Extension;
using Unity.Lifetime;
using Unity.Microsoft.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using GalraNo.WayFinding.Abstractions.Models;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.FileStorage.Abstractions.Models;
using NLog.Extensions.Logging;
using NLog.Web;
using Quartz;
using RALDATIA.Agent.BusinessLogic;
using RALDATIA.Agent.Exceptions;
using RALDATIA.Agent.Helpers;
using RALDATIA.Player.LoadingPopup;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.NLog;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Services.Automation;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Clients;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.Shared.NamedPipe;
using RALDATIA.Agent.SignalR;
using RALDATIA.Agent.Views;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using static GalraNo.Common.Extensions.ListExtensions;
using RALDATIA.Common.Resources;
using Localization = RALDATIA.Common.Resources.Localization;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.RecognitionClient;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Monitors.Generic;
using RALDATIA.Player;
using RALDATIA.Player.BackgroundAudio;
using RALDATIA.Player.UserInactivityTimeOut;
using RALDATIA.Plugin.VisitorsQueueManager;
using RALDATIA.Services;
using RALDATIA.Services.Helpers;
using RALDATIA.Services.Nlog;
using RALDATIA.Services.UI.Views;
using RALDATIA.UI.Common;
using PubSub;
using IFilesClient = GalraNo.FileStorage.Abstractions.Clients.IFilesClient;
using IScheduler = RALDATIA.Agent.Shared.Interfaces.IScheduler;
using IListenerManager = RALDATIA.Agent.Shared.Interfaces.IListenerManager;
using IUserManagementClient = RALDATIA.Agent.Shared.Interfaces.IUserManagementClient;
using CompanySettingsManager = GalraNo.UserManagement.Models.Clients.CompanySettingsManager;
using LogLevel = NLog.LogLevel;
using RALDATIA.Player.EmbeddedBrowser;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Interfaces;
using RALDATIA.Agent.ViewModels;
using RALDATIA.Services.WebApiListener;
using RALDATIA.Services.ExternalCommands;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.ScheduleManagement.Abstractions.Models;
using RALDATIA.Services.Implementations;
using Microsoft.Extensions.Caching.Memory;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.UserManagement.Models.Clients;
using AutoMapper;

namespace RALDATIA.Agent
{
    /// <summary>
    /// Owns the whole start-up and shutdown sequence; one instance is expected per process, since
    /// Run installs process-wide exception handlers and static client settings.
    /// </summary>
    public class Bootstrapper
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared cancellation source. Its token goes to the named pipe server, the web app, plugin
        /// sync, online configuration and the UI responsiveness monitor. Shutdown cancels it and
        /// then disposes it.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new ();

        /// <summary>
        /// Read from settings inside CreateContainer. The first-chance handler is attached earlier,
        /// so exceptions raised before the container exists are never logged, because the flag is
        /// still false.
        /// </summary>
        private bool _logFirstChanceException;

        /// <summary>
        /// Built once by CreateContainer. It stays null until then, and RestartRequired copes with
        /// that through its null-conditional access.
        /// </summary>
        private IUnityContainer _container;

        /// <summary>
        /// Created in ExceptionHandling before the container exists, so start-up failures after
        /// that point already reach its handlers.
        /// </summary>
        private AppErrorsHandler _errorsHandler;

        /// <summary>
        /// Built and run on a separate task in Run; it stops when the shared token is cancelled.
        /// </summary>
        private WebApplication _webApp;

        /// <summary>
        /// Becomes true only near the end of Run, after the scheduler, main window and device
        /// notifications exist. Shutdown checks and clears it, so a second call, or a call after a
        /// failed start, skips teardown of fields that may still be null.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// False when the container is not built yet or the provider resolves to null, because the
        /// nullable result is compared with true.
        /// </summary>
        public bool RestartRequired => _container?.Resolve<IDeviceInfoProvider>()?.RestartRequired == true;

        /// <summary>
        /// Assigned on the dispatcher thread when the main window is created; Shutdown sets
        /// IsShutdown on it.
        /// </summary>
        private MainWindowViewModel _mainWindowViewModel;
        public MainWindowViewModel MainWindowViewModel => _mainWindowViewModel;

        /// <summary>
        /// Resolved inside CreateContainer rather than in Run, so its plugins folder path is
        /// already available when plugin sync runs before LoadPlugins.
        /// </summary>
        private IPluginsRunner _pluginsRunner;

        /// <summary>
        /// Created and started in Run, then registered in the container; Shutdown awaits its
        /// shutdown before stopping plugins.
        /// </summary>
        private Quartz.IScheduler _scheduler;
        /// <summary>
        /// Created on the dispatcher thread together with the main window; Shutdown unsubscribes
        /// and unregisters it.
        /// </summary>
        private DevicesNotifications _deviceNotificator;

        /// <summary>
        /// Returns false as soon as any pre-flight check, container creation or activation fails,
        /// and true once every service is started. The three checks before the splash screen show
        /// their own message boxes or log entries, so callers only see the boolean.
        /// </summary>
        public async Task<bool> Run()
        {
            // Captured first so the logged startup time covers the checks, container creation and
            // window creation.
            var start = DateTime.UtcNow;

            // Exits before anything else is touched when an updater owns the installation; see
            // ShouldYieldToRunningUpdate.
            if (ShouldYieldToRunningUpdate())
            {
                return false;
            }

            if (!CheckPermissions())
            {
                return false;
            }

            var isConfigValid = CheckConfig();
            if (!isConfigValid)
            {
                return false;
            }

            // Created and shown on the calling UI thread, before the work moves to the thread
            // pool. It is hidden later from inside the dispatcher call that shows the main window,
            // and it stays visible if Run returns false after this point.
            var splashScreen = new SplashScreenWindow { ViewModel = new SplashScreenViewModel() };
            splashScreen.Show();

            // Everything below runs off the UI thread so the splash screen keeps painting. Window
            // work is sent back through Application.Current.Dispatcher, and each early return of
            // false ends Run with that result.
            return await Task.Run(async () =>
            {
                // Handlers go in before container creation, so exceptions thrown while building
                // services are already routed to the errors handler.
                ExceptionHandling();

                // Registering this provider lets Encoding.GetEncoding return legacy code pages,
                // which .NET Core does not include by default.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

                // A settings reader is built directly here because the container that will hold
                // the shared one does not exist yet.
                var connectionSettingsProvider = new AppSettingsProvider();

                var disableCertChecks = connectionSettingsProvider.GetValueOrDefault("Application.DisableServerCertificateValidation", false);
                // This only ever switches validation off. When the setting is false,
                // GalraNoHttpClient keeps whatever value it already had.
                if (disableCertChecks)
                {
                    // Use this flag to disable certificate validation.
                    GalraNoHttpClient.DisableServerCertificateValidation = true;
                }

                // Connection settings and the proxy check are applied to the static client before
                // the container is built, ahead of any platform call made during start-up.
                GalraNoHttpClient.ApplyConnectionSettings(connectionSettingsProvider);

                await GalraNoHttpClient.CalculateAndCheckProxy(connectionSettingsProvider);

                try
                {
                    // Any exception here is fatal to start-up: it is logged and Run returns false,
                    // leaving the splash screen up.
                    _container = CreateContainer();
                }
                catch (Exception e)
                {
                    _logger.Fatal(e, "Cannot create container. Message: " + e.Message);
                    return false;
                }

                // Collects the drive roots of every content folder for the usage service. The
                // folder paths are set inside CreateContainer, so this must follow it. Example:
                // when all eight folders live under C:\, Path.GetPathRoot gives "C:\" each time
                // and the set passed on holds that single root.
                var watchedRoots = new List<string>();
                // Root representing  file/folder disk drive
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.FilesFolderPath));
                // Root representing  any ContentType folder disk drive
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.PlaylistsFolderPath));
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.ShowBoardsFolderPath));
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.ProjectsFolderPath));
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.UpdatesFolderPath));
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.RendererFolderPath));
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.WayFindingsFolderPath));
                watchedRoots.AddIfEqualNotExists(Path.GetPathRoot(FilesHelper.FoldersFolderPath));
                // ToHashSet removes any duplicate roots that remain in the list.
                _container.Resolve<IUsageService>().SetWatchedRoots(watchedRoots.ToHashSet());

                // Needs the container, because it resolves SendLogsService, and it reloads the
                // NLog configuration from nlog.config.
                RegisterLoggers();

                _container.Resolve<IWindowsLockService>().Initialize();

                var appSettingsProvider = _container.Resolve<IAppSettingsProvider>();
                // Runtime data cleanup takes the stored device id, which is Guid.Empty when none
                // is saved, and the platform base URL. The URL helper is registered only in online
                // mode, which is why this runs only then.
                if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
                {
                    CleanupService.CleanupRuntimeDataIfNecessary(appSettingsProvider.GetValueOrDefault("Application.DeviceId", Guid.Empty), _container.Resolve<GalraNoUrlHelper>().GetBaseUrl());
                }

                // These casts depend on the container mapping the interfaces to exactly these
                // classes as singletons. A different registration would throw InvalidCastException
                // here and end start-up inside the task.
                var deviceInfoProvider = _container.Resolve<IDeviceInfoProvider>();
                ((DeviceInfoProvider)deviceInfoProvider).Initialize();

                ((FailedRequestsService)_container.Resolve<IFailedRequestsService>()).ReadStoredData();

                // The null-conditional is needed because in offline mode the container holds a
                // null SendLogsService instance.
                _container.Resolve<SendLogsService>()?.Start();

                // Every repository is initialized here, before the activation check and online
                // configuration run.
                _container.Resolve<IFilesRepository>().Initialize();
                _container.Resolve<IPlaylistsRepository>().Initialize();
                _container.Resolve<IShowBoardsRepository>().Initialize();
                _container.Resolve<IProjectsRepository>().Initialize();
                _container.Resolve<IWayFindingRepository>().Initialize();
                _container.Resolve<IFoldersRepository>().Initialize();

                // Starts the hardware service on a thread-pool task without awaiting it, so device
                // enumeration runs in parallel with the rest of start-up.
                StartDeviceManagerService();

                // False only in online mode, when the device has no id and the activation dialog
                // did not produce one.
                if (!CheckActivation(splashScreen))
                {
                    return false;
                }

                // Returns without doing anything offline or without a device id; otherwise tokens
                // and device info are fetched before plugins sync.
                await GetOnlineConfiguration();

                // Writes the device id and base URL to the log, in online mode only.
                ReportDeviceIdAndBaseUrl();

                // Should be called before _pluginsRunner.LoadPlugins()
                await _container.Resolve<IPluginSyncService>().Sync(_pluginsRunner.PluginsFolderPath, _cancellationTokenSource.Token);

                // Used both to decide how the HTTPS certificate may be created and to log the
                // permission level later.
                var isCurrentUserAdmin = IdentityHelper.IsCurrentUserAdmin();

                var useHttps = NetworkHelper.GetUseHttps(appSettingsProvider);
                var certificateLocation = appSettingsProvider.GetValueOrDefault("Api.Certificate.Location", StoreLocation.CurrentUser);
                // The && short-circuits, so no certificate is checked or created when HTTPS is
                // off. certificateCreated is therefore false for plain HTTP, which in turn forces
                // remote access off below.
                var certificateCreated = useHttps && VerifyCertificate(appSettingsProvider, isCurrentUserAdmin, certificateLocation);

                var allowRemoteAccess = NetworkHelper.IsRemoteAccessEnabled(appSettingsProvider);
                // Remote access requires HTTPS; without a certificate the API stays available on this computer only.
                if (allowRemoteAccess && !certificateCreated)
                {
                    // The error is also recorded in the health service, so the AgentWeb problem is
                    // visible through health reporting and not only in the log.
                    allowRemoteAccess = false;
                    var problem = "Api.RemoteAccess.Enabled is enabled but there is no certificate to serve HTTPS with. " +
                        "API is available on this computer only.";
                    _container.Resolve<IHealthService>().SetLocalServiceState(LocalService.AgentWeb, HealthState.Error, problem);
                    _logger.Error(problem);
                }

                // Set before the web host is configured, because the Kestrel setup, the startup
                // log lines and the registry update all read it.
                deviceInfoProvider.WebServerUrl = DefineWebServerUrl(appSettingsProvider, useHttps);

                // Jobs are built through the Unity job factory from the same container. The
                // scheduler is registered only after it has started, so every later resolve gets
                // the running instance.
                var schedulerFactory = new UnitySchedulerFactory(new UnityJobFactory(_container));
                // create and start scheduler
                _scheduler = await schedulerFactory.GetScheduler();
                await _scheduler.Start();
                _container.RegisterInstance(_scheduler);

                // Runs after plugin sync, as the comment above the sync call requires.
                _pluginsRunner.LoadPlugins();
                // StartNew with an async lambda returns a Task wrapping another Task. Awaiting the
                // outer task only waits until the lambda reaches its first await (RunAsync), so
                // start-up continues while the server keeps running until the shared token is
                // cancelled.
                await Task.Factory.StartNew(async () =>
                {
                    // Failures in building or running the web app are caught here, so they mark
                    // AgentWeb as errored without ending start-up.
                    try
                    {
                        var appBuilder = WebApplication.CreateBuilder();

                        // User secrets are looked up by the assembly that holds Startup.
                        appBuilder.Configuration.AddUserSecrets<Startup>();

                        // The Unity container becomes the host's service provider, so controllers
                        // resolve the same singletons the rest of the agent uses.
                        appBuilder.Host.UseUnityServiceProvider(_container);
                        // Default logging providers are removed and NLog is plugged in with a
                        // Trace minimum, leaving all level filtering to the NLog rules.
                        appBuilder.Logging.ClearProviders();
                        appBuilder.Logging.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Trace);
                        appBuilder.Host.UseNLog();

                        // HTTPS mode configures Kestrel endpoints explicitly; plain HTTP mode just
                        // uses the web server URL.
                        if (useHttps)
                        {
                            // Bind to every adapter when remote access is allowed, loopback only otherwise so the HTTP port
                            // opened for discovery is not reachable from anywhere else.
                            var bindAddress = allowRemoteAccess ? IPAddress.Any : IPAddress.Loopback;
                            appBuilder.WebHost.ConfigureKestrel((_, options) =>
                            {
                                // HTTP is required for device discovery.
                                options.Listen(bindAddress, 8000);
                                // The HTTPS port is taken from the web server URL. The certificate
                                // is looked up by subject name in the personal store at the
                                // configured location, and invalid certificates are refused.
                                options.Listen(bindAddress, NetworkHelper.GetPortForHttps(deviceInfoProvider.WebServerUrl),
                                    listenOptions =>
                                    {
                                        listenOptions.UseHttps(StoreName.My, appSettingsProvider.GetValueOrDefault("Api.Certificate.Subject",
                                            "fw_player_cert"), allowInvalid: false, location: certificateLocation);
                                    });
                            });
                        }
                        else
                        {
                            // With plain HTTP, Kestrel binds to whatever host and port
                            // WebServerUrl names.
                            appBuilder.WebHost.UseUrls(deviceInfoProvider.WebServerUrl);
                        }

                        // ConfigureServices must run on the builder's service collection before
                        // Build, and Configure needs the built app, so these steps cannot be
                        // reordered.
                        var startup = new Startup(appBuilder.Configuration, appSettingsProvider, _pluginsRunner);
                        startup.ConfigureServices(appBuilder.Services);

                        _webApp = appBuilder.Build();
                        startup.Configure(_webApp, _webApp.Environment);

                        await _webApp.RunAsync(_cancellationTokenSource.Token);
                    }
                    catch (Exception e)
                    {
                        // GetBaseException makes the message show the innermost cause rather than
                        // a wrapper exception.
                        var message = "Error start API Server. Message: " + e.GetBaseException().Message;
                        var healthService = _container.Resolve<IHealthService>();
                        healthService.SetLocalServiceState(LocalService.AgentWeb, HealthState.Error, message);
                        _logger.Error(e, message);
                    }
                });

                // Plugins are started only after they are loaded and the web server task has been
                // kicked off.
                _pluginsRunner.RunPlugins();
                _container.Resolve<IPluginLicenseService>().Initialize();
                // These two services are started only in online mode, since they work with
                // platform clients.
                if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
                {
                    _container.Resolve<IFailedRequestsService>().Start();
                    // The visitors queue is the platform's: its client is registered online only.
                    _container.Resolve<VisitorsQueueManager>().Start();
                }
                // Started in both modes.
                _container.Resolve<ProcessDataSourceVariablesService>().Start();

                var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;

                // window must be created in single thread
                Debug.Assert(Application.Current.Dispatcher != null, "Application.Current.Dispatcher != null");
                // Invoke with an async lambda returns a Task, which is awaited, so the lambda runs
                // on the UI thread while this task waits for it to finish. CefSharp is initialized
                // before MainWindow is resolved, so the embedded browser runtime is ready when the
                // window is built.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await CefHelper.InitializeCefSharp(appSettingsProvider);

                    var window = _container.Resolve<MainWindow>();
                    // The view model is stored in the field as well as on the window, because
                    // Shutdown needs it later.
                    _mainWindowViewModel = window.ViewModel = _container.Resolve<MainWindowViewModel>();
                    window.Title += " v." + assemblyVersion;
                    // Show runs even when the window is hidden right after, so the window exists
                    // when it is passed to the monitor notification registration below.
                    window.Show();

                    // Hide window if StartMinimizedToSysTray
                    if (appSettingsProvider.GetValueOrDefault("Application.StartMinimizedToSysTray", false))
                        window.Hide();

                    // Register hot-plug/unplug devices notification
                    _deviceNotificator = new DevicesNotifications();
                    // A monitor plug event clears MonitorManager's cache; see the handler.
                    _deviceNotificator.OnMonitorPlugged += _deviceNotificator_OnMonitorPlugged;
                    var res = _deviceNotificator.RegistryMonitorsNotification(window);
                    Debug.Assert(res, "Unable to register device notifications");

                    splashScreen.Hide();
                });

                // Started after the main window exists, and watches the UI dispatcher until the
                // shared token is cancelled.
                _container.Resolve<UiResponsivenessMonitor>().Start(Application.Current.Dispatcher, _cancellationTokenSource.Token);

                _logger.Info("Version: {version}", assemblyVersion);
                _logger.Info(isCurrentUserAdmin ? "Administrator permissions." : "NO administrator permissions.");
                _logger.Info("Listening: " + deviceInfoProvider.WebServerUrl);
                _logger.Info("Swagger: " + deviceInfoProvider.WebServerUrl + "/swagger");
                if (allowRemoteAccess)
                {
                    // Scheme and port come from the API URL, and host names from the certificate's
                    // subject alternative names. Example: names "localhost" and one machine name
                    // log only the machine name, prefixed with the scheme and followed by the API
                    // port.
                    var apiUri = new Uri(deviceInfoProvider.WebServerUrl);
                    // "localhost" is not reachable from another computer.
                    (var reachableNames, var reachableAddresses) = NetworkHelper.GetCertificateSanNames(appSettingsProvider);
                    _logger.Info($"Calls from other computers are allowed. Reachable as: " +
                        $"{string.Join(", ", reachableNames.Where(x => x != "localhost").Select(x => $"{apiUri.Scheme}://{x}:{apiUri.Port}"))}. " +
                        $"Ports 8000 (discovery) and {apiUri.Port} have to be allowed in the firewall.");
                }
                // Set before the health check and the remaining housekeeping, so a Shutdown during
                // those steps still tears down what already exists.
                _initialized = true;

                var healthChecker = _container.Resolve<IHealthCheckService>();
                // Awaited, so the first health check finishes before Run reports success.
                await healthChecker.StartCheck();

                // Publishes the API URL in the registry for other processes, then refreshes the
                // auto-run tasks if they need it.
                AgentStateInRegistryHelper.SetAgentWebServerUrl(deviceInfoProvider.WebServerUrl);
                AutoRunHelper.UpdateTasksIfNecessary();
                // Do not block the startup on heart-beat HTTP calls.
                _ = Task.Run(SendRuntimeInfo);

                // Counterpart of ShouldYieldToRunningUpdate: the update-in-progress guard is ended
                // based on the version now running, and leftover update files are then cleaned.
                UpdateInProgressRegistryHelper.EndIfCompleted(Assembly.GetEntryAssembly()?.GetName().Version?.ToString());
                _container.Resolve<IUpdateService>().CleanUpdateFiles();

                // Report the application start to the platform.
                _container.Resolve<IDeviceEventReporter>()?.ReportEvent(DeviceLogEventId.ApplicationStarted,
                    "Player application started", GetType().FullName);

                // Milliseconds from the first line of Run, including time spent waiting on the
                // activation dialog.
                var time = (int)(DateTime.UtcNow - start).TotalMilliseconds;
                _logger.Info($"Startup time: {time}ms");
                return true;
            });
        }

        /// <summary>
        /// Check whether the webserver url for https connection should be used: "https://localhost:8000"
        /// </summary>
        private string DefineWebServerUrl(IAppSettingsProvider appSettingsProvider, bool useHttps)
        {
            // Falls back to a plain HTTP address on port 8000 when the setting is missing, and
            // returns that value unchanged when HTTPS is off.
            var webServerUrl = appSettingsProvider.GetValueOrDefault("Api.BaseAddress", "http://localhost:8000");
            if (!useHttps)
                return webServerUrl;

            // Only the scheme and port are replaced; host and path stay as configured. The port
            // comes from NetworkHelper.GetPortForHttps applied to the same URL that Kestrel uses
            // for its HTTPS listener.
            var uriBuilder = new UriBuilder(webServerUrl)
            {
                Scheme = Uri.UriSchemeHttps,
                Port = NetworkHelper.GetPortForHttps(webServerUrl)
            };
            var result = uriBuilder.Uri.ToString();
            // Uri.ToString appends "/" when the path is empty. It is trimmed so that "/swagger"
            // can be appended and the value matches the configured form.
            return result.TrimEnd('/');
        }

        /// <summary>
        /// Verify and create certificate, necessary for https server
        /// </summary>
        /// <param name="isAdmin"></param>
        /// <param name="appSettingsProvider"></param>
        /// <returns></returns>
        private bool VerifyCertificate(IAppSettingsProvider appSettingsProvider, bool isAdmin, StoreLocation certificateLocation)
        {
            // The three delegates send the helper's info, warning and error messages into this
            // class's logger. The result tells Run whether an HTTPS certificate is available at
            // the given store location.
            return CertificateHelper.EnsureCertificate(appSettingsProvider, certificateLocation, isAdmin, x => _logger.Log(
                LogLevel.Info, x), x => _logger.Log(LogLevel.Warn, x), x => _logger.Log(LogLevel.Error, x));
        }

        /// <summary>
        /// Need to clean up caches when new EDID is plugged.
        /// </summary>
        private void _deviceNotificator_OnMonitorPlugged(object sender, EventArgs e)
        {
            // Runs on monitor hot-plug so cached monitor data is rebuilt for the new display.
            MonitorManager.ClearCache();
        }

        /// <summary>
        /// Wires every exception path the process has. WPF dispatcher exceptions are marked handled
        /// when the errors handler reports success. Exceptions from other threads that would end
        /// the process are routed to the same handler on the UI thread. First-chance and unobserved
        /// task exceptions are only logged.
        /// </summary>
        private void ExceptionHandling()
        {
            _errorsHandler = new AppErrorsHandler();

            Application.Current.DispatcherUnhandledException += (_, e) => e.Handled = _errorsHandler.Handle(e.Exception);
            // The common fallback handler and the CefSharp-specific handler are both registered
            // right after the dispatcher event is hooked, so the first dispatcher exception
            // already finds them.
            RegisterCommonExceptions(_errorsHandler);
            RegisterCefSharpExceptions(_errorsHandler);

            AppDomain.CurrentDomain.UnhandledException += (_, args) =>
            {
                var exception = args.ExceptionObject;
                // Non-Exception objects raised by other languages are ignored here.
                if (exception is Exception fatal)
                {
                    if (Application.Current != null)
                    {
                        // The handler is run synchronously on the UI thread, so it can show UI
                        // before the process terminates.
                        Application.Current.Dispatcher.Invoke(() => _errorsHandler.Handle(fatal));
                    }
                    else
                    {
                        // Without a WPF application there is no dispatcher. The exception is
                        // logged as fatal instead, and the log is flushed for up to 10 seconds
                        // before the process goes down.
                        _logger.Fatal(fatal, Localization.FatalErrorTerminate);
                        LogManager.Flush(TimeSpan.FromSeconds(10));
                    }
                }
            };

            // Attached unconditionally; the handler itself checks _logFirstChanceException on
            // every exception.
            AppDomain.CurrentDomain.FirstChanceException += LogFirstChanceException;
            TaskScheduler.UnobservedTaskException += LogUnobservedTaskException;
        }

        private void RegisterCefSharpExceptions(AppErrorsHandler errorsHandler)
        {
            // The handler is keyed "CefSharp". It tells the user to install the Visual C++
            // redistributable, then shuts the application down, and returning true marks the
            // exception as handled.
            errorsHandler.AddHandler<CefSharpLoadException>(e =>
            {
                MessageBox.Show("Error of loading libraries.\nTry to install Microsoft Visual C++ Redistributable (redist):\nhttps://aka.ms/vs/17/release/vc_redist.x64.exe", @"Error",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();

                return true;
            }, "CefSharp");
        }

        /// <summary>
        /// Silently bow out when an updater already restarted the player into its newly installed version, so the
        /// installation never has to kill it while it is still replacing its own EXE.
        /// </summary>
        private bool ShouldYieldToRunningUpdate()
        {
            try
            {
                // No guard set means a normal start.
                if (!UpdateInProgressRegistryHelper.IsUpdateInProgress(out var started))
                {
                    return false;
                }

                var currentVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
                // The guard names a target version. When the running build is that version, the
                // updater itself restarted the player, so start-up continues.
                if (UpdateInProgressRegistryHelper.IsTargetVersion(currentVersion))
                {
                    return false;
                }

                _logger.Warn($"A player update is being installed right now (guard valid until {started:u} UTC). " +
                    "Exiting immediately so the installation is not disturbed.");
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot check the update-in-progress guard, continue starting.");
                return false;
            }
        }

        /// <summary>
        /// Check permissions to write to folders <see cref="AppDomain.BaseDirectory"/>.
        /// </summary>
        /// <returns></returns>
        private bool CheckPermissions()
        {
            // The folder checked is the executing assembly's folder, not the working directory.
            var appDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var result = true;

            try
            {
                Debug.Assert(appDirectory != null, "appDirectory != null");
                var testFileName = Path.Combine(appDirectory, "test.tmp");
                // Append mode creates the file when it is missing and keeps any existing content,
                // so the probe never truncates a file. The using block closes the handle before
                // the delete.
                using (new FileStream(testFileName, FileMode.Append, FileAccess.Write)) {}
                // A test.tmp that already existed before the probe is deleted as well.
                if (File.Exists(testFileName))
                    File.Delete(testFileName);
            }
            catch (Exception)
            {
                result = false;
            }

            if (!result)
            {
                _logger.Log(LogLevel.Error, "No permissions to create files.");
                // The message names the folder, so the user knows where write access is needed.
                MessageBox.Show(Localization.PleaseGrantPremissionsF.FormatWith(appDirectory), Localization.NoPermissions,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return result;
        }

        /// <summary>
        /// Only online mode has required keys. The loop stops at the first key that is missing or
        /// empty, shows it by name and returns false; offline mode always passes.
        /// </summary>
        private bool CheckConfig()
        {
            // GalraNo online mode
            var requiredConfigKeys = new[] { "GalraNoClient.BaseUrl", "GalraNoClient.DeviceManagementUrl", "GalraNoClient.FileStorageUrl", "GalraNoClient.ProjectManagementUrl" };
            var config = new AppSettingsProvider();
            if (Startup.GetIsApplicationOnlineMode(config))
            {
                foreach (var requiredConfigKey in requiredConfigKeys)
                {
                    var val = config.GetValueOrDefault(requiredConfigKey, string.Empty);
                    if (string.IsNullOrEmpty(val))
                    {
                        MessageBox.Show(Localization.ConfigInvalidF.FormatWith(requiredConfigKey), Localization.ConfigInvalid,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds and fills the Unity container. It also sets the static content folder paths
        /// (creating the folders), reads the first-chance logging flag, resolves the plugins
        /// runner, and starts the named pipe server, so those side effects happen even when a later
        /// line throws. Online-only services are registered conditionally, and some offline slots
        /// are filled with null instances that callers check for.
        /// </summary>
        private IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();

            container.AddExtension(new Diagnostic());
            // Self-registration lets resolved types take IUnityContainer as a dependency.
            container.RegisterInstance<IUnityContainer>(container);

            // The logger factory writes to both console and NLog. The open-generic factory below
            // builds ILogger<T> on demand from it.
            var loggerFactory = LoggerFactory.Create(builder => builder.AddConsole().AddNLog());
            container.RegisterInstance(loggerFactory);
            container.RegisterFactory(typeof(ILogger<>), (c, t, _) =>
            {
                // t is the closed type requested. Example: ILogger<FilesClient> gives FilesClient
                // as argument, so a Logger<FilesClient> is created over the registered factory.
                var argumentType = t.GenericTypeArguments[0];
                var factory = c.Resolve<ILoggerFactory>();
                var type = typeof(Logger<>).MakeGenericType(argumentType);
                return Activator.CreateInstance(type, factory);
            });

            var appSettingsProvider = new AppSettingsProvider();
            // The single settings instance shared by every service; Run reads the same one back
            // from the container.
            container.RegisterInstance<IAppSettingsProvider>(appSettingsProvider, new ContainerControlledLifetimeManager());

            // Each folder comes from its settings key or a default relative name. It is expanded
            // to a full path and created if missing, before any repository that uses it is
            // resolved.
            FilesHelper.LogsFolderPath = BuildFolderPath(appSettingsProvider, "Application.LogPath", "Logs");
            FilesHelper.ProjectsFolderPath = BuildFolderPath(appSettingsProvider, "Application.ProjectsFolderPath", "Projects");
            FilesHelper.UpdatesFolderPath = BuildFolderPath(appSettingsProvider, "Application.UpdatesFolderPath", "Updates");
            FilesHelper.FilesFolderPath = BuildFolderPath(appSettingsProvider, "Application.FilesFolderPath", "Files");
            FilesHelper.FoldersFolderPath = BuildFolderPath(appSettingsProvider, "Application.FoldersFolderPath", "Folders");
            FilesHelper.RendererFolderPath = BuildFolderPath(appSettingsProvider, "Application.RendererFolderPath", "Renderer");
            FilesHelper.PlaylistsFolderPath = BuildFolderPath(appSettingsProvider, "Application.PlaylistsFolderPath", "Playlists");
            FilesHelper.ShowBoardsFolderPath = BuildFolderPath(appSettingsProvider, "Application.ShowBoardsFolderPath", "ShowBoards");
            FilesHelper.WayFindingsFolderPath = BuildFolderPath(appSettingsProvider, "Application.WayFindingsFolderPath", "WayFindings");
            // The cookies path is only computed, not created, unlike the content folders above.
            FilesHelper.CookiesPath = FileHelper.BuildFullPath("temp");

            _logFirstChanceException = appSettingsProvider.GetValueOrDefault("Application.LogFirstChanceException", false);

            // ContainerControlledLifetimeManager makes each of these a single instance per
            // container, created on first resolve.
            container.RegisterType<IClassFactory, UnityClassFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceFactory, DeviceFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceManager, DeviceManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IObjectsRepository<Playlist>, ObjectsRepository<Playlist>>(new ContainerControlledLifetimeManager());
            container.RegisterType<IObjectsRepository<ShowBoard>, ObjectsRepository<ShowBoard>>(new ContainerControlledLifetimeManager());
            container.RegisterType<IObjectsRepository<PublishedWayFindingDto>, ObjectsRepository<PublishedWayFindingDto>>(new ContainerControlledLifetimeManager());
            container.RegisterType<IObjectsRepository<PublishedProjectDto>, ObjectsRepository<PublishedProjectDto>>(new ContainerControlledLifetimeManager());
            container.RegisterType<IObjectsRepository<FolderDto>, ObjectsRepository<FolderDto>>(new ContainerControlledLifetimeManager());
            container.RegisterType<IShowBoardsRepository, ShowBoardsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPlaylistsRepository, PlaylistsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IWayFindingRepository, WayFindingRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFilesRepository, FilesRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IProjectsRepository, ProjectsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IFoldersRepository, FoldersRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPrintQueueRepository, PrintQueueRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IScheduler, Scheduler>(new ContainerControlledLifetimeManager());
            // Factory that hands back the IScheduler singleton, so both interfaces share one
            // Scheduler object.
            container.RegisterFactory<IDeviceStatusProvider>(c => c.Resolve<IScheduler>(), new ContainerControlledLifetimeManager());
            container.RegisterType<INotificationManager, NotificationManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserInteractionService, UserInteractionService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IExternalApplicationsManager, ExternalApplicationsManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPopupWindowManager, PopupWindowManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAutomateAuthService, AutomateAuthService>(new ContainerControlledLifetimeManager());

            // Named window registrations have no lifetime manager, so each resolve by name builds
            // a new window.
            container.RegisterType<IWindow, AboutWindow>("AboutWindow");
            container.RegisterType<IWindow, UpdateWindow>("UpdateWindow");
            container.RegisterType<IWindow, SettingsWindow>("SettingsWindow");
            container.RegisterType<IWindow, PlayerWindow>("PlayerWindow");
            container.RegisterType<IWindow, ActivationWindow>("ActivationWindow");
            container.RegisterType<IWindow, PinCodeWindow>("PinCodeWindow");
            container.RegisterType<IWindow, UserInactivityTimeOutWindow>("UserInactivityTimeOutWindow");
            container.RegisterType<IAutoCloseWindow, LoadingWindow>("LoadingWindow");
            container.RegisterType<IHttpClient, HttpClientImplementation>();

            // Registrations below this call replace any registration it made for the same type and
            // name, because Unity keeps the latest one.
            CompositionRoot.Compose(container);

            container.RegisterType<IHealthService, HealthService>(new ContainerControlledLifetimeManager());
            // Transient: each resolve gives a new health check service.
            container.RegisterType<IHealthCheckService, HealthCheckService>();
            container.RegisterType<UiResponsivenessMonitor>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceEventReporter, DeviceEventReporter>(new ContainerControlledLifetimeManager());

            // MainWindowViewModel takes the activation service in both modes; offline its Activate button is disabled.
            container.RegisterType<IActivationService, ActivationService>();
            // Offline, a null SendLogsService instance is registered instead of the type, so
            // resolving it returns null; Run, RegisterLoggers and Shutdown all check for that.
            if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
            {
                container.RegisterType<GalraNoUrlHelper>();
                container.RegisterType<SendLogsService>(new ContainerControlledLifetimeManager());
                container.RegisterType<IDeviceLogsExporter, DeviceLogsExporter>(new ContainerControlledLifetimeManager());
            }
            else
            {
                container.RegisterInstance<SendLogsService>(null);
            }

            container.RegisterType<IHardwareService, HardwareService>(new ContainerControlledLifetimeManager());

            // Named registration used for connection tests; unlike the default client below, no
            // DeviceNotActivated callback is set on it.
            container.RegisterType<IDeviceManagementClient, GalraNoDeviceManagementClient>("TestConnection", new ContainerControlledLifetimeManager());
            container.RegisterType<IUserManagementClient, GalraNoUserManagementClient>(new ContainerControlledLifetimeManager());
            // Each platform client is resolved as its concrete type and gets the shared
            // DeviceNotActivated callback before being cached as the interface's singleton.
            container.RegisterFactory<IDeviceManagementClient>(c =>
            {
                var client = c.Resolve<GalraNoDeviceManagementClient>();
                client.DeviceNotActivated = OnGalraNoClientDeviceNotActivated;
                return client;
            }, new ContainerControlledLifetimeManager());
            container.RegisterFactory<IScheduleManagementClient>(c =>
            {
                var client = c.Resolve<GalraNoScheduleManagementClient>();
                client.DeviceNotActivated = OnGalraNoClientDeviceNotActivated;
                return client;
            }, new ContainerControlledLifetimeManager());
            container.RegisterFactory<IProjectsManagementClient>(c =>
            {
                var client = c.Resolve<GalraNoProjectsManagementClient>();
                client.DeviceNotActivated = OnGalraNoClientDeviceNotActivated;
                return client;
            }, new ContainerControlledLifetimeManager());
            container.RegisterFactory<IFileStorageClient>(c =>
            {
                var client = c.Resolve<GalraNoFileStorageClient>();
                client.DeviceNotActivated = OnGalraNoClientDeviceNotActivated;
                return client;
            }, new ContainerControlledLifetimeManager());
            container.RegisterFactory<IWayFindingsClient>(c =>
            {
                var client = c.Resolve<GalraNoWayFindingsClient>();
                client.DeviceNotActivated = OnGalraNoClientDeviceNotActivated;
                return client;
            }, new ContainerControlledLifetimeManager());
            container.RegisterFactory<ICredentialsManagementClient>(c =>
            {
                var client = c.Resolve<GalraNoCredentialsManagementClient>();
                client.DeviceNotActivated = OnGalraNoClientDeviceNotActivated;
                return client;
            }, new ContainerControlledLifetimeManager());
            container.RegisterType<IUsageService, UsageService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IRendererVersionManager, RendererVersionManager>(new ContainerControlledLifetimeManager());

            container.RegisterType<IEmbeddedBrowsersManager, EmbeddedBrowsersManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEmbeddedBrowsersHost, EmbeddedBrowsersHost>();

            container.RegisterType<IKeyboardCallerCheckService, KeyboardCallerCheckService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IVirtualKeyboardService, VirtualKeyboardService>(new ContainerControlledLifetimeManager());

            // Offline, IHeartBeatService resolves to null, which makes SendRuntimeInfo and
            // Shutdown skip heart-beat work; the screenshot service is not registered offline.
            if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
            {
                container.RegisterType<IHeartBeatService, HeartBeatService>(new ContainerControlledLifetimeManager());
                container.RegisterType<IScreenShotService, ScreenShotService>(new ContainerControlledLifetimeManager());
            }
            else
            {
                container.RegisterInstance<IHeartBeatService>(null);
            }

            container.RegisterType<IScreenLockService, ScreenLockService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDownloadQueue, DownloadQueue>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDownloadService, DownloadService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUpdateService, UpdateService>(new ContainerControlledLifetimeManager());
            // Same pattern as the scheduler: IUpdateStatusProvider is served by the IUpdateService
            // singleton.
            container.RegisterFactory<IUpdateStatusProvider>(c => c.Resolve<IUpdateService>(), new ContainerControlledLifetimeManager());
            container.RegisterType<IFailedRequestsService, FailedRequestsService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ProcessDataSourceVariablesService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IHistoryService, HistoryService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceInfoProvider, DeviceInfoProvider>(new ContainerControlledLifetimeManager());
            // Settings and refresh-token storage are both answered by the device info provider
            // singleton.
            container.RegisterFactory<ISettingsProvider>(c => c.Resolve<IDeviceInfoProvider>(), new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceInfoManager, DeviceInfoManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPlannedScheduleService, PlannedScheduleService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPrintService, PrintService>(new ContainerControlledLifetimeManager());
            // RegisterSingleton is Unity's shorthand for a container-controlled single instance,
            // like the explicit lifetime managers above.
            container.RegisterSingleton<ICryptoService, CryptoService>();
            container.RegisterSingleton<IRecognitionService, RecognitionService>();
            container.RegisterSingleton<IRecognitionClient, RecognitionClient.RecognitionClient>();
            container.RegisterSingleton<ICleanupService, CleanupService>();
            container.RegisterSingleton<IFilesService, FilesService>();
            container.RegisterSingleton<IListenerManager, ListenerManager>();
            container.RegisterSingleton<BackgroundAudioPlayer>();

            container.RegisterType<ICommunicationDataManager, CommunicationDataManager>(new ContainerControlledLifetimeManager());
            // The communication data provider is the same object as the manager, so tokens set on
            // the manager are seen by every client that reads the provider.
            container.RegisterFactory<ICommunicationDataProvider>(c => c.Resolve<ICommunicationDataManager>(), new ContainerControlledLifetimeManager());
            container.RegisterFactory<IRefreshTokenStorage>(c => c.Resolve<IDeviceInfoProvider>(), new ContainerControlledLifetimeManager());
            // The proxy client receives a delegate instead of a base client, so the platform
            // client with the base URL is created only when the delegate is invoked.
            container.RegisterFactory<IPlatformProxyClient>(c => new PlatformProxyClient(
                c.Resolve<IAppSettingsProvider>(),
                c.Resolve<ICommunicationDataProvider>(),
                () => CreateGalraNoBaseClient(c, static h => h.GetBaseUrl())),
                new ContainerControlledLifetimeManager());
            // These platform service clients exist only in online mode. Each factory builds a
            // fresh base client for its service URL and passes only its HttpClient on; each result
            // is cached as a singleton.
            if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
            {
                container.RegisterFactory<IFilesClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetFileStorageUrl());
                    var filesClient = new GalraNo.FileStorage.Client.FilesClient(galraNoClient.GalraNoClient.HttpClient, c.Resolve<ILogger<GalraNo.FileStorage.Client.FilesClient>>());
                    return filesClient;
                }, new ContainerControlledLifetimeManager());

                container.RegisterFactory<GalraNo.UserManagement.Models.Clients.ICompaniesClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetUserManagementUrl());
                    // The companies client also takes the shared custom memory cache, registered
                    // below; resolution order does not matter because the factory runs at resolve
                    // time.
                    var companiesClient = new GalraNo.UserManagement.Clients.CompaniesClient(galraNoClient.GalraNoClient.HttpClient, c.Resolve<ICustomMemoryCache>());
                    return companiesClient;
                }, new ContainerControlledLifetimeManager());
                container.RegisterFactory<GalraNo.DeviceManagement.Abstractions.Clients.IDeviceClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetDeviceManagementUrl());
                    var deviceClient = new GalraNo.DeviceManagement.Client.DeviceClient(galraNoClient.GalraNoClient.HttpClient);
                    return deviceClient;
                }, new ContainerControlledLifetimeManager());
                container.RegisterFactory<IPrintDocumentsClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetDeviceManagementUrl());
                    var printDocumentsClient = new GalraNo.DeviceManagement.Client.PrintDocumentsClient(galraNoClient.GalraNoClient.HttpClient);
                    return printDocumentsClient;
                }, new ContainerControlledLifetimeManager());
                container.RegisterFactory<IVisitorsQueuesClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetEventsManagementUrl());
                    return new GalraNo.EventsManagement.Client.VisitorsQueuesClient(galraNoClient.GalraNoClient.HttpClient);
                }, new ContainerControlledLifetimeManager());
                container.RegisterFactory<IEventsClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetEventsManagementUrl());
                    return new GalraNo.EventsManagement.Client.EventsClient(galraNoClient.GalraNoClient.HttpClient);
                }, new ContainerControlledLifetimeManager());
                container.RegisterFactory<ICallLogsClient>(c =>
                {
                    var galraNoClient = CreateGalraNoBaseClient(c, h => h.GetUserManagementUrl());
                    var callLogsClient = new GalraNo.UserManagement.Client.CallLogsClient(galraNoClient.GalraNoClient.HttpClient);
                    return callLogsClient;
                }, new ContainerControlledLifetimeManager());
                container.RegisterSingleton<CompanySettingsManager>();
            }

            // Both the publisher and the subscriber wrap the process-wide Hub.Default, so messages
            // published through one reach handlers subscribed through the other.
            container.RegisterSingleton<ICustomMemoryCache, CustomMemoryCache>();
            container.RegisterInstance<IPublisher>(new Publisher(Hub.Default));
            container.RegisterInstance<ISubscriber>(new Subscriber(Hub.Default));

            // Transient, unlike the plugin license service next to it.
            container.RegisterType<IPluginSyncService, PluginSyncService>();
            container.RegisterSingleton<IPluginLicenseService, PluginLicenseService>();
            container.RegisterSingleton<IWindowsLockService, WindowsLockService>();
            container.RegisterSingleton<ILivenessService, LivenessService>();
            // A single MemoryCache with default options for the whole container.
            container.RegisterFactory<IMemoryCache>(_ => new MemoryCache(new MemoryCacheOptions()), FactoryLifetime.Singleton);

            // Configure and create AutoMapper profiles
            var config = new MapperConfiguration(c =>
            {
                // With AllowNullCollections, a null source collection maps to null instead of an
                // empty collection.
                c.AllowNullCollections = true;

                c.CreateMap<PriorityContentForDeviceDto, PriorityContent>();

                c.CreateMap<PlaylistItemDto, PublishedPlaylistItemDto>();
                c.CreateMap<PlaylistDto, PublishedPlaylistDto>();
                c.CreateMap<ShowBoardDto, PublishedShowBoardDto>();

                c.CreateMap<PublishedScheduleItemDto, ScheduleItem>();

                c.AddProfile<EmbeddedBrowsersProfile>();

                // AutoMapper 14 (the served version) takes neither a license key nor a logger factory.
            });
            // Mapping configuration is fixed here, and the single mapper instance is registered
            // for every consumer.
            var mapper = config.CreateMapper();
            container.RegisterInstance(mapper);

            // The runner is resolved once and registered under both interfaces. RegisterInstance
            // infers IPluginsRunner from the field's type, so both resolves return this same
            // object.
            _pluginsRunner = container.Resolve<PluginsRunner>();
            container.RegisterInstance(_pluginsRunner as IPluginsSearcher);
            container.RegisterInstance(_pluginsRunner);

            // The commands processor is registered before the pipe server starts, so container
            // consumers and the pipe share the instance that handles incoming commands.
            var commandsProcessor = container.Resolve<CommandsProcessor>();
            container.RegisterInstance(commandsProcessor);
            // Server to receive commands from the other applications
            var namedPipeServer = container.Resolve<NamedPipeServer>();
            // The pipe server starts listening during container creation, before activation and
            // the rest of start-up. Each received object goes to the commands processor, and the
            // server is given the shared token that Shutdown cancels.
            namedPipeServer.Start(Constants.NamedPipeName, o => commandsProcessor.Process(o), _cancellationTokenSource.Token);
            container.RegisterInstance(typeof(NamedPipeServer), namedPipeServer);

            // An IServiceProvider view over the same container is registered for code that expects
            // Microsoft dependency injection.
            var serviceProviderFactory = new ServiceProviderFactory(container);
            var serviceProvider = serviceProviderFactory.CreateServiceProvider(container);
            container.RegisterInstance(serviceProvider);

            return container;
        }

        /// <summary>
        /// Builds one platform base client for the URL chosen by getUrl. The client gets the shared
        /// communication data and failed-requests service, plus the throttled not-activated
        /// callback.
        /// </summary>
        private GalraNoBaseClient CreateGalraNoBaseClient(IUnityContainer c, Func<GalraNoUrlHelper, string> getUrl)
        {
            var urlHelper = c.Resolve<GalraNoUrlHelper>();

            var communicationDataProvider = c.Resolve<ICommunicationDataProvider>();

            var baseUrl = getUrl(urlHelper);
            var result = new GalraNoBaseClient(baseUrl, communicationDataProvider, c.Resolve<IFailedRequestsService>())
            {
                DeviceNotActivated = OnGalraNoClientDeviceNotActivated
            };
            // HttpClient resolves a relative request path against the base address only up to its
            // last "/". Without the trailing slash, a base path segment such as "api" would be
            // replaced by the request path instead of prefixed to it.
            if (!baseUrl.EndsWith("/"))
            {
                baseUrl += "/";
            }

            result.GalraNoClient.HttpClient.BaseAddress = new Uri(baseUrl);
            return result;
        }

        /// <summary>
        /// Starts at DateTime.MinValue, so the first not-activated report is always logged.
        /// </summary>
        private DateTime _deviceNotActivatedLoggedAt = DateTime.MinValue;

        /// <summary>
        /// Platform signalled the device as NotActivated. Logged at most every 15 minutes and reported to the health service.
        /// </summary>
        private void OnGalraNoClientDeviceNotActivated()
        {
            // Throttle: a warning at most every 15 minutes. Example: reports at minute 0, 5 and 16
            // log at 0 and 16 only.
            if (DateTime.UtcNow - _deviceNotActivatedLoggedAt > TimeSpan.FromMinutes(15))
            {
                _deviceNotActivatedLoggedAt = DateTime.UtcNow;
                _logger.Warn("Platform reported device as NotActivated. Keeping retrying.");
            }
            // The health service is told on every call, not just the throttled ones. A failure
            // there is logged but never thrown back into the client that reported it.
            try
            {
                _container.Resolve<IHealthService>().ReportDeviceNotActivated();
            }
            catch (Exception healthEx)
            {
                _logger.Error(healthEx, "Fail report DeviceNotActivated state to health service.");
            }
        }

        /// <summary>
        /// Settings key value or default folder name, expanded to a full path; the folder is
        /// created when it does not exist.
        /// </summary>
        private string BuildFolderPath(AppSettingsProvider appSettingsProvider, string key, string defaultValue)
        {
            var path = appSettingsProvider.GetValueOrDefault(key, defaultValue);
            var folder = FileHelper.BuildFullPath(path);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The UI target is registered first. The platform log target is created only when
        /// SendLogsService is not null, which means online mode.
        /// </summary>
        private void RegisterLoggers()
        {
            // Custom Memory Logger for UI
            _container.RegisterInstance(typeof(CustomMemoryTarget), CreateLoggerForUI());

            var sendLogService = _container.Resolve<SendLogsService>();
            if (sendLogService != null)
            {
                var nlogTarget = NlogHelper.CreateLoggerForPlatform(sendLogService);
                _container.RegisterInstance(typeof(GalraNoTarget), nlogTarget);
            }
        }

        /// <summary>
        /// Attached for the whole process lifetime, so it returns immediately unless the setting
        /// enabled it.
        /// </summary>
        private void LogFirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {
            if (_logFirstChanceException)
            {
                _errorsHandler.LogException(e.Exception.Message, e.Exception);
            }
        }

        /// <summary>
        /// Each inner exception of the aggregate is logged separately with its own message. The
        /// exceptions are only logged here; SetObserved is not called.
        /// </summary>
        private void LogUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            foreach (var exception in e.Exception.InnerExceptions)
            {
                _errorsHandler.LogException("Unobserved task exception detected. Message: " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Fallback for exceptions no specific handler claims. It passes them and the container to
        /// OopsExceptionHandler and reports them as handled.
        /// </summary>
        private void RegisterCommonExceptions(AppErrorsHandler commonErrorsProcessor)
        {
            commonErrorsProcessor.RegisterUnhandledExceptionHandler(exception =>
            {
                OopsExceptionHandler.HandleException(exception, _container);
                return true;
            });
        }

        private void StartDeviceManagerService()
        {
            var hardwareService = _container.Resolve<IHardwareService>();
            // Not awaited; the device manager service runs alongside the rest of start-up.
            Task.Run(hardwareService.StartDeviceManagerService);
        }

        /// <summary>
        /// Show the activation window and get the device id.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        private bool CheckActivation(Window owner)
        {
            var appSettingsProvider = _container.Resolve<IAppSettingsProvider>();
            var deviceId = appSettingsProvider.GetValueOrDefault("Application.DeviceId", Guid.Empty);
            if (!Startup.GetIsApplicationOnlineMode(appSettingsProvider))
            {
                return true;
            }

            if (deviceId == Guid.Empty)
            {
                _logger.Trace("DeviceId is not defined");
                // Invoke is synchronous, so the deviceId captured by the lambda already holds the
                // activated value when the check below reads it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    AgentStateInRegistryHelper.SetState(AgentState.NotActivated);

                    var handleActivation = _container.Resolve<ActivationWindow>();
                    handleActivation.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    handleActivation.Owner = owner;

                    var activationService = _container.Resolve<IActivationService>();
                    // The dialog calls the activation service with whatever code the user enters.
                    handleActivation.ViewModel.ActivationFunction = activationCode => activationService.Activate(activationCode);
                    handleActivation.ViewModel.SetSplashImageSourcePath("pack://application:,,,/;component/Images/splash.png");

                    if (handleActivation.ShowDialog() == true)
                    {
                        deviceId = handleActivation.ViewModel.ActivationResponse.DeviceId;
                        appSettingsProvider.SetValue("Application.DeviceId", deviceId.ToString());

                        // Tokens are stored only when a refresh token came back: the refresh token
                        // goes to the device info provider, and the access token to the
                        // communication data manager.
                        if (!string.IsNullOrEmpty(handleActivation.ViewModel.ActivationResponse.Tokens.RefreshToken))
                        {
                            var deviceInfoProvider = _container.Resolve<IDeviceInfoProvider>();
                            deviceInfoProvider.SetRefreshToken(handleActivation.ViewModel.ActivationResponse.Tokens.RefreshToken);

                            var communicationData = _container.Resolve<ICommunicationDataManager>();
                            communicationData.AccessToken = handleActivation.ViewModel.ActivationResponse.Tokens.AccessToken;
                        }
                    }
                });

                return deviceId != Guid.Empty;
            }

            return true;
        }
        
        /// <summary>
        /// Online with a device id only. Tokens are requested first, because Init and device info
        /// loading rely on them; the online-mode flag is set only after Init completes.
        /// </summary>
        private async Task GetOnlineConfiguration()
        {
            var appSettingsProvider = _container.Resolve<IAppSettingsProvider>();
            var deviceId = appSettingsProvider.GetValueOrDefault("Application.DeviceId", Guid.Empty);
            if (!Startup.GetIsApplicationOnlineMode(appSettingsProvider) || deviceId == Guid.Empty)
            {
                return;
            }

            var communicationDataManager = _container.Resolve<ICommunicationDataManager>();
            await communicationDataManager.RequestTokensIfNecessary(deviceId);
            await communicationDataManager.Init(_cancellationTokenSource.Token);
            communicationDataManager.IsApplicationOnlineMode = true;

            var deviceInfoManager = _container.Resolve<IDeviceInfoManager>();
            await deviceInfoManager.Init(_cancellationTokenSource.Token);
        }


        /// <summary>
        /// Write device ID and base URL to log
        /// </summary>
        private void ReportDeviceIdAndBaseUrl()
        {
            var appSettingsProvider = _container.Resolve<IAppSettingsProvider>();

            if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
            {
                var deviceId = appSettingsProvider.GetValueOrDefault("Application.DeviceId", Guid.Empty);

                _logger.Info($"Device ID: {deviceId}");
                _logger.Info("Base url: " + appSettingsProvider.GetValueOrDefault("GalraNoClient.BaseUrl", string.Empty));
            }
        }

        /// <summary>
        /// Builds the in-memory target that the UI reads log lines from; it keeps a LogSize of 100.
        /// </summary>
        private CustomMemoryTarget CreateLoggerForUI()
        {
            // Custom Memory Logger for UI
            var nLogTarget = new CustomMemoryTarget
            {
                Name = "UITarget",
                Layout = "${longdate} ${level} ${logger} ${message}",
                LogSize = 100
            };

            // Loading the file replaces the current NLog configuration, so the UI target must be
            // added again after every load.
            LogManager.Setup().LoadConfigurationFromFile("nlog.config");

            // If not add, no messages added to target from Logger.
            Debug.Assert(LogManager.Configuration != null, "LogManager.Configuration != null");
            // Finds the rule from the file that writes to "UITarget", to reuse its level range.
            var oldFooBarRule = LogManager.Configuration.LoggingRules.FirstOrDefault(r => r.Targets.Any(t => t.Name == nLogTarget.Name));

            LogManager.Configuration.RemoveTarget("UITarget");

            if (oldFooBarRule != null)
            {
                LogManager.Configuration.LoggingRules.Remove(oldFooBarRule);
            }

            LogManager.Configuration.AddTarget(nLogTarget);
            // The new rule covers all loggers ("*") with the old rule's lowest and highest enabled
            // level, or Trace through Fatal when the file had no such rule. Example: a file rule
            // for Info through Error keeps the UI target at Info through Error.
            LogManager.Configuration.AddRule(
                oldFooBarRule != null ? oldFooBarRule.Levels.Min() : LogLevel.Trace,
                oldFooBarRule != null ? oldFooBarRule.Levels.Max() : LogLevel.Fatal,
                nLogTarget, "*");

            // Loggers created before this point pick up the new target only after this call.
            LogManager.ReconfigExistingLoggers();

            return nLogTarget;
        }

        /// <summary>
        /// Runs detached from start-up. It does nothing offline, where the heart-beat service
        /// resolves to null. Company settings are sent only after runtime info succeeds, and any
        /// failure is logged once with no retry.
        /// </summary>
        private async Task SendRuntimeInfo()
        {
            try
            {
                var heartBeatService = _container.Resolve<IHeartBeatService>();
                if (heartBeatService != null)
                {
                    await heartBeatService.SendRuntimeInfo();

                    // Send company settings
                    var settingsService = _container.Resolve<ISettingsService>();
                    await settingsService.SendSettings();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error send runtime onfo. Message: " + e.Message);
            }
        }

        /// <summary>
        /// The registry state becomes NotRunning on every call. The rest runs once, only after a
        /// complete start.
        /// </summary>
        public async Task Shutdown(ProcessExitCode exitReason = ProcessExitCode.WatchdogReload)
        {
            // Written before the _initialized check, so even a shutdown after a failed start
            // records the agent as not running.
            AgentStateInRegistryHelper.SetState(AgentState.NotRunning);

            if (_initialized)
            {
                _initialized = false;

                _deviceNotificator.OnMonitorPlugged -= _deviceNotificator_OnMonitorPlugged;
                _deviceNotificator.UnregisterDeviceNotification();

                // Set before anything else stops, so the UI log target knows shutdown has begun.
                CustomMemoryTarget.HasShutdownStarted = true;

                // The scheduler is stopped before plugins are stopped and before the shared token
                // is cancelled.
                await _scheduler.Shutdown().ConfigureAwait(true);

                _pluginsRunner.StopPlugins();

                // Cancelling ends the web app, the named pipe server loop and the other token
                // holders.
                await _cancellationTokenSource.CancelAsync();
                _cancellationTokenSource.Dispose();

                _mainWindowViewModel.IsShutdown = true;

                // Content folders are deleted only when the exit reason asks for it.
                if (exitReason == ProcessExitCode.CleanUpContentFolders)
                    CleanupService.DeleteContentFolders();

                var appSettingsProvider = _container.Resolve<IAppSettingsProvider>();

                // Null in offline mode, which the check below handles.
                var healthService = _container.Resolve<IHeartBeatService>();
                if (healthService != null)
                {
                    await healthService.Shutdown().ConfigureAwait(true);
                }

                if (Startup.GetIsApplicationOnlineMode(appSettingsProvider))
                {
                    var sendLogService = _container.Resolve<SendLogsService>();
                    if (sendLogService != null)
                    {
                        // A log upload failure is logged and does not stop the remaining shutdown
                        // steps.
                        try
                        {
                            await sendLogService.Shutdown();
                        }
                        catch (Exception logException)
                        {
                            _logger.Error(logException, "Error send logs.");
                        }
                    }
                }

                var usageService = _container.Resolve<IUsageService>();
                usageService?.Shutdown();

                var updateService = _container.Resolve<IUpdateService>();
                if (updateService != null)
                {
                    await updateService.Shutdown().ConfigureAwait(true);
                }

                _container.Resolve<IFailedRequestsService>().Shutdown();
                _container.Resolve<ProcessDataSourceVariablesService>().Shutdown();
                _container.Resolve<IDeviceInfoProvider>().Shutdown();

                // The pipe server is disposed last, after the token that stopped it has been
                // cancelled.
                var namedPipeServer = _container.Resolve<NamedPipeServer>();
                if (namedPipeServer != null)
                {
                    await namedPipeServer.DisposeAsync();
                }
            }
        }
    }
}

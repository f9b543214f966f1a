/*
 * Links the agent to the platform's device-management SignalR hub and turns each hub message into
 * local work. The constructor stores the services and subscribes to the inherited
 * ConnectionChanged event. StartAsync runs the base start first and only then registers handlers
 * on the inherited HubConnection. Most handlers log, then forward to a service or publish a
 * message through the pub/sub publisher. A few handlers answer the platform by sending a result
 * back with the id they were given. After a reconnect, notifications and plugin licenses are
 * refreshed.
 */
using System.Windows;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Messages;
using RALDATIA.Services;
using RALDATIA.Services.ExternalCommands;
using RALDATIA.Services.ExternalCommands.Commands;
using RALDATIA.UI.Common;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using GalraNo.Common.Domain.Enums;
using GalraNo.DeviceManagement.Abstractions.Models;
using PubSub;

namespace RALDATIA.Agent.HostedServices;

public class DeviceManagementClientSignalRHostedService : SignalRHostedService
{
    /// <summary>
    /// The device info provider, health service and app settings provider also go to the base
    /// class; the latter two are kept only there, and app settings are read later through the
    /// inherited AppSettingsProvider.
    /// </summary>
    public DeviceManagementClientSignalRHostedService(ILogger<DeviceManagementClientSignalRHostedService> logger,
        IDeviceInfoProvider deviceInfoProvider,
        GalraNoUrlHelper galraNoUrlHelper,
        IHealthService healthService,
        IHardwareService hardwareService,
        IDeviceInfoManager deviceInfoManager,
        IDownloadQueue downloadQueue,
        IHeartBeatService heartBeatService,
        ISettingsService settingsService,
        IUpdateService updateService,
        INotificationManager notificationManager,
        IAppSettingsProvider appSettingsProvider,
        CommandsProcessor commandsProcessor,
        IPrintService printService,
        IPublisher publisher,
        IDeviceLogsExporter deviceLogsExporter,
        IScreenShotService screenShotService)
        : base(logger, deviceInfoProvider, healthService, appSettingsProvider)
    {
        _galraNoUrlHelper = galraNoUrlHelper;
        _hardwareService = hardwareService;
        _deviceInfoManager = deviceInfoManager;
        _downloadQueue = downloadQueue;
        _heartBeatService = heartBeatService;
        _settingsService = settingsService;
        _updateService = updateService;
        _deviceInfoProvider = deviceInfoProvider;
        _notificationManager = notificationManager;
        _commandsProcessor = commandsProcessor;
        _printService = printService;
        _publisher = publisher;
        _deviceLogsExporter = deviceLogsExporter;
        _screenShotService = screenShotService;

        // Hooked up in the constructor, so reconnect handling is in place before StartAsync
        // registers any hub handler.
        ConnectionChanged += OnConnectionChanged;
    }

    /// <summary>
    /// The hub path is joined by plain string concatenation, so no slash is added or removed
    /// between the device-management URL and "/devicemanagement-hub".
    /// </summary>
    public override string Url => _galraNoUrlHelper.GetDeviceManagementUrl() + "/devicemanagement-hub";

    public override string ServiceName => "Device Management";

    public override async Task StartAsync(CancellationToken cancellationToken)
    {
        // The base start runs before any handler is registered, and every registration below uses
        // the inherited HubConnection.
        await base.StartAsync(cancellationToken);

        HubConnection.On("VariablesUpdated", async () =>
        {
            Logger.LogInformation("Variables on the Platform were updated.");

            // The device's variables come with its configuration read.
            await _deviceInfoProvider.UpdateDeviceInfo();
            // The flag passed as true is the only argument here; the device info refresh is
            // awaited first so this call runs after it.
            await _deviceInfoManager.UpdateDeviceVariablesAndLoadFiles(true);
        });

        HubConnection.On("DeviceUpdated", async () =>
        {
            Logger.LogInformation("Device on the Platform was updated.");

            await _deviceInfoProvider.UpdateDeviceInfo();
            // Same refresh as for variables, but followed by a content update instead of a
            // variable and file load.
            await _deviceInfoManager.UpdateDeviceContent();
        });

        HubConnection.On("HardwareUpdated", async () =>
        {
            Logger.LogInformation("Device hardware on the Platform were updated.");

            var result = await _hardwareService.UpdateDeviceHardware();
            // The device manager service is restarted only when the hardware update reports true;
            // any other result leaves it running.
            if (result == true)
                await _hardwareService.ReStartDeviceManagerService();
        });

        HubConnection.On("RoomUpdated", async () =>
        {
            Logger.LogInformation("Room on the Platform was updated.");

            await _notificationManager.RoomUpdated();
        });

        HubConnection.On("MeetingsUpdated", async () =>
        {
            Logger.LogInformation("Meetings on the Platform were updated.");

            await _notificationManager.MeetingsUpdated();
        });

        // A synchronous handler: it either restarts the operating system or only logs a warning,
        // and sends nothing back.
        HubConnection.On("RebootDevice", () =>
        {
            if (AutoRunHelper.IsRebootAvailable())
            {
                Logger.LogInformation("Reboot the operating system.");

                AutoRunHelper.Restart();
            }
            else
            {
                Logger.LogWarning("Reboot is not available.");
            }
        });

        HubConnection.On("RestartPlayer", () =>
        {
            // Two guards run in order, admin rights first, then the show-player-at-startup
            // setting. That setting defaults to false when absent, so an unset value blocks the
            // restart.
            if (!IdentityHelper.IsCurrentUserAdmin())
            {
                Logger.LogWarning("Restart player is not available. Player has no admin permissions.");
                return;
            }

            if (!AppSettingsProvider.GetValueOrDefault(SettingsService.ShowPlayerAtStartupKey, false))
            {
                Logger.LogWarning("Restart player is not available. Start playback with application is off.");
                return;
            }

            Logger.LogInformation("Restart player.");

            // The restart flag is set before shutdown is invoked, so it is already set when the
            // application exits.
            _deviceInfoProvider.RestartRequired = true;
            // WPF requires Application members to be used on the dispatcher thread, and hub
            // handlers run off it. Invoke is synchronous, so the handler waits until Shutdown has
            // been called.
            Application.Current.Dispatcher.Invoke(() => { Application.Current.Shutdown(); });
        });

        HubConnection.On("RestartPlayback",
            () =>
            {
                Logger.LogInformation("Restart playback.");

                _publisher.Publish(new RestartPlaybackMessage());
            });

        // Request and reply: the Guid received is sent back unchanged with the result so the
        // platform can pair the reply with its pending call. The cancellationToken is the one
        // given to StartAsync, captured for the life of the connection.
        HubConnection.On<Guid>("ResetDeviceMonitors", async taskCompletionSourceId =>
        {
            Logger.LogInformation("Reset device monitors.");

            var result = await _hardwareService.GetResetDeviceMonitors();
            await HubConnection.SendAsync("SetResetDeviceMonitorsResult", result, taskCompletionSourceId,
                cancellationToken);
        });

        // The two-argument handler takes its parameter types from the lambda's typed parameters.
        HubConnection.On("ContentPreview", (ContentType contentType, Guid contentId) =>
        {
            if (_deviceInfoManager.IsPreviewAvailable())
            {
                _deviceInfoManager.PreviewContent(contentType, contentId);
            }
            else
            {
                Logger.LogWarning("Content preview is not available.");
            }
        });

        HubConnection.On("StopContentPreview", () => { _deviceInfoManager.StopPreviewContent(); });

        // True only when both id and type match the current preview; the same id with a different
        // content type gives false.
        HubConnection.On("IsContentPreviewPlaying",
            async (ContentType contentType, Guid contentId, Guid taskCompletionSourceId) =>
            {
                await HubConnection.SendAsync("SetIsContentPreviewPlayingResult",
                    _deviceInfoProvider.OriginalPreviewContentId == contentId &&
                    _deviceInfoProvider.PreviewContentType == contentType, taskCompletionSourceId, cancellationToken);
            });

        // The string argument is ignored; any publish leads to a full content update.
        HubConnection.On<string>("SchedulePublished", async _ =>
        {
            Logger.LogInformation("Schedule on the Platform was published.");

            await _deviceInfoManager.UpdateDeviceContent();
        });

        HubConnection.On("ContentPublished", async (ContentType contentType, Guid contentId) =>
        {
            Logger.LogInformation("Content on the Platform was published. Type '{contentType}', Id '{contentId}'",
                contentType, contentId);

            // Playlist, ShowBoard and Project queue a download and then refresh the schedule.
            // WayFinding and EventSolution only queue. Any other content type does nothing beyond
            // the log line.
            switch (contentType)
            {
                case ContentType.Playlist:
                    _downloadQueue.AddPlaylistToDownloadQueue(contentId);
                    await _deviceInfoProvider.UpdateSchedule();
                    break;
                case ContentType.ShowBoard:
                    _downloadQueue.AddShowBoardToDownloadQueue(contentId);
                    await _deviceInfoProvider.UpdateSchedule();
                    break;
                case ContentType.Project:
                    _downloadQueue.CheckAddToQueueProjectToDownload(contentId);
                    await _deviceInfoProvider.UpdateSchedule();
                    break;
                case ContentType.WayFinding:
                    _downloadQueue.AddWayFindingToDownloadQueue(contentId);
                    break;
                case ContentType.EventSolution:
                    // Event-solution content is a single file id, recorded as downloaded (as
                    // api/Files/load does) so the clean-up after the download keeps it.
                    _downloadQueue.CheckAndAddFileToDownloadQueue(contentId);
                    break;
            }
        });

        // Raises a local event only, with no data taken from the hub.
        HubConnection.On("EventSolutionSettingsUpdated", () => { _deviceInfoManager.FireEventSolutionSettingsUpdated(); });

        // The true argument is the only input; no result is sent back to the platform.
        HubConnection.On("RefreshDeviceScreenshot", () => _screenShotService.TakeAndSendScreenShot(true));

        // Uses the generic bool reply method, echoing the request id like the other request-reply
        // handlers.
        HubConnection.On<Guid>("RequestLastStoredDeviceScreenshot", async taskCompletionSourceId =>
        {
            var result = await _screenShotService.SendLastScreenShot();
            await HubConnection.SendAsync("SetBoolResult", result, taskCompletionSourceId,
                cancellationToken);
        });

        HubConnection.On("UpdateSettings", async (UpdateDeviceSettingsOnDeviceDto dto) =>
        {
            // Settings are stored before device info is refreshed, so the refresh runs after the
            // new settings are applied.
            await _settingsService.SetSettings(dto);
            await _deviceInfoProvider.UpdateDeviceInfo();
        });

        HubConnection.On("CheckAndRunUpdatePlayer", () =>
        {
            Logger.LogInformation("CheckAndRunUpdatePlayer called.");

            // A heartbeat that marks the update as in progress is sent before the update check, so
            // the platform holds the current version while the update runs.
            _heartBeatService.SendHeartBeat(updateInProgress: true);
            // The update check's result is returned from the handler; the heartbeat call's result
            // is not awaited.
            return _updateService.CheckNewVersionsAndFireEvent();
        });

        HubConnection.On("PluginLicensesUpdated", async () =>
        {
            Logger.LogInformation("Plugin licenses on the Platform were updated.");

            await _deviceInfoProvider.UpdatePluginLicenses();
        });

        HubConnection.On("HardwareCommand", async (HardwareCommandDto commandDto) =>
        {
            // Hardware commands and plugin commands both go through the same commands processor,
            // in different request shapes.
            Logger.LogInformation("Hardware command '{CommandName}' received.", commandDto.CommandName);

            await _commandsProcessor.Process(new ProcessInDevice<string>
            {
                // HardwareType and DeviceFunctionalClass number the device kinds alike.
                DeviceFunctionalClass = (RALDATIA.Devices.Shared.DeviceFunctionalClass)commandDto.HardwareType,
                InstanceName = commandDto.HardwareName,
                CommandName = commandDto.CommandName,
                CommandData = commandDto.CommandData
            });
        });

        HubConnection.On("PluginCommand", async (PluginCommandDto commandDto) =>
        {
            Logger.LogInformation("Plugin command '{CommandName}' received.", commandDto.CommandName);

            // Unlike hardware commands, this request carries a plugin name and no device class or
            // instance name.
            await _commandsProcessor.Process(new ProcessInPlugin
            {
                PluginName = commandDto.PluginName,
                CommandName = commandDto.CommandName,
                CommandData = commandDto.CommandData
            });
        });

        HubConnection.On("Print", async (PrintRequestDto printRequestDto) =>
        {
            Logger.LogInformation("Print called. Print request for '{PrinterName}' received.",
                printRequestDto.PrinterName);

            // Printing takes the StartAsync token, so cancelling that token also stops prints
            // started later from the hub.
            await _printService.PrintFiles(printRequestDto.PrinterName, printRequestDto.FileIds, cancellationToken);
        });

        HubConnection.On<Guid>("CredentialsUpdated", credentialsId =>
        {
            Logger.LogInformation("Credentials '{credentialsId}' updated received.", credentialsId);

            // The credentials id is only logged; the published message carries no id, so
            // subscribers cannot tell which credentials changed.
            _publisher.Publish(new CredentialsUpdatedMessage());
        });

        HubConnection.On<Guid>("VisitorsQueueItemsChanged", visitorsQueueId =>
        {
            Logger.LogInformation("VisitorsQueue '{visitorsQueueId}' updated received.", visitorsQueueId);

            // As with credentials, the queue id goes only to the log and not into the published
            // message.
            _publisher.Publish(new VisitorsQueueItemsChangedMessage());
        });

        HubConnection.On("ExportDeviceLogs", async (ExportDeviceLogsDto dto) =>
        {
            Logger.LogInformation("ExportDeviceLogs From '{From}' request received.", dto.From);

            // The From and To bounds go to the exporter unchanged, together with the StartAsync
            // token.
            await _deviceLogsExporter.ExportDeviceLogs(dto.From, dto.To, cancellationToken);
        });
    }

    /// <summary>
    /// Because this is an async void event handler, an exception escaping it could not be caught by
    /// the caller. The try/catch keeps every failure inside and only logs it.
    /// </summary>
    private async void OnConnectionChanged(bool connected, bool isReconnected)
    {
        try
        {
            // Acts only on a reconnect; a first connect or a disconnect does nothing here.
            if (connected && isReconnected)
            {
                Logger.LogInformation("Reconnected to the Platform.");

                // If this call throws, the plugin license refresh below is skipped for this
                // reconnect and only the error is logged.
                await _notificationManager.Reconnected();
                await _deviceInfoProvider.UpdatePluginLicenses();
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e,
                "Error process OnConnectionChanged notification. Message: {Message}",
                e.Message);
        }
    }

    #region Fields

    /// <summary>
    /// All are set once in the constructor and only read by the handlers; the device info provider
    /// is the same instance the base class received.
    /// </summary>
    private readonly GalraNoUrlHelper _galraNoUrlHelper;
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IDeviceInfoManager _deviceInfoManager;
    private readonly IHeartBeatService _heartBeatService;
    private readonly IScreenShotService _screenShotService;
    private readonly IHardwareService _hardwareService;
    private readonly IDownloadQueue _downloadQueue;
    private readonly IDeviceLogsExporter _deviceLogsExporter;
    private readonly ISettingsService _settingsService;
    private readonly IUpdateService _updateService;
    private readonly INotificationManager _notificationManager;
    private readonly IPrintService _printService;
    private readonly CommandsProcessor _commandsProcessor;
    private readonly IPublisher _publisher;

    #endregion
}

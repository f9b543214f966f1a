/*
 * Builds the device's heartbeat and runtime-info reports and sends them to the platform through
 * the device management client, each call wrapped in the health service's CallPlatformApi. A
 * heartbeat holds one hardware state entry per loaded device, except connection-class and
 * autodetected devices, plus the memory, CPU and disk figures the caller passes in.
 * GetDeviceHardwareStatus classifies each device, using the per-type helpers for printers, card
 * dispensers and card collectors. If devices are not loaded yet or the platform can't be reached,
 * the heartbeat is not sent and a flag is set, which the devices-loaded handler checks to retry. A
 * change of the sleeping flag on the status provider also triggers a heartbeat, and Shutdown sends
 * an Offline one.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Services.Helpers;
using RALDATIA.UI.Common;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Agent.GalraNoClient.Interfaces;

namespace RALDATIA.Services.Implementations
{
    public partial class HeartBeatService : IHeartBeatService
    {
        private readonly IDeviceManager _deviceManager;
        private readonly IDeviceFactory _deviceFactory;
        private readonly ICommunicationDataProvider _communicationDataProvider;
        private readonly IHealthService _healthService;
        private readonly IUpdateStatusProvider _updateStatusProvider;
        private readonly IDeviceManagementClient _deviceManagementClient;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IHistoryService _historyService;
        private readonly IDeviceStatusProvider _deviceStatusProvider;
        private readonly IRendererVersionManager _rendererVersionManager;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set when SendHeartBeat is called before it can send; OnDevicesLoaded reads it to decide
        /// whether to send the heartbeat it missed.
        /// </summary>
        private bool _sendInitialStatusWasTooEarly = false;

        public HeartBeatService(IDeviceManager deviceManager, IDeviceFactory deviceFactory, IHealthService healthService,
            IDeviceManagementClient deviceManagementClient, IAppSettingsProvider appSettingsProvider, IHistoryService historyService, IUpdateStatusProvider updateStatusProvider,
            ICommunicationDataProvider communicationDataProvider, IRendererVersionManager rendererVersionManager, IDeviceStatusProvider deviceStatusProvider)
        {
            _deviceFactory = deviceFactory;
            _healthService = healthService;
            _deviceManagementClient = deviceManagementClient;
            _appSettingsProvider = appSettingsProvider;
            _historyService = historyService;
            _updateStatusProvider = updateStatusProvider;
            _communicationDataProvider = communicationDataProvider;
            _rendererVersionManager = rendererVersionManager;
            _deviceStatusProvider = deviceStatusProvider;

            this._deviceManager = deviceManager;

            // The handler is attached only while devices are still loading, and it detaches itself
            // on its first call, so it runs at most once.
            if (!_deviceManager.DevicesLoaded)
            {
                _deviceManager.DevicesLoadedEvent += OnDevicesLoaded;
            }

            // Every property change reaches the handler, but it only sends a heartbeat for
            // IsSleeping, so sleep and wake show up on the platform without waiting for the next
            // heartbeat.
            _deviceStatusProvider.PropertyChanged += OnDeviceStatusProviderPropertyChanged;
        }

        /// <summary>
        /// This is an async void event handler that nothing awaits, so its exceptions are caught
        /// and logged here rather than thrown to the caller.
        /// </summary>
        private async void OnDeviceStatusProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == nameof(IDeviceStatusProvider.IsSleeping))
                {
                    await SendHeartBeat();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error processing OnSchedulerPropertyChanged.");
            }
        }

        /// <summary>
        /// Detaches itself first, then sends a heartbeat only if an earlier SendHeartBeat call
        /// found the devices not yet loaded or the platform unreachable.
        /// </summary>
        private async void OnDevicesLoaded(object sender, EventArgs e)
        {
            try
            {
                _deviceManager.DevicesLoadedEvent -= OnDevicesLoaded;
                if (_sendInitialStatusWasTooEarly)
                {
                    await SendHeartBeat();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error processing OnDevicesLoaded.");
            }
        }

        /// <summary>
        /// Each metric argument is copied into the report as given, so a null leaves that figure
        /// empty. Only deviceState and updateInProgress fall back to values from the providers when
        /// null.
        /// </summary>
        public async Task SendHeartBeat(DeviceStatus? deviceState = null, long? memoryUsage = null, long? memoryUsagePeak = null,
            long? memoryPlayerUsage = null, long? memoryPlayerUsagePeak = null, long? memorySize = null, byte? cpuUsage = null, byte? cpuUsagePeak = null, long? diskUsage = null, long? diskSize = null, bool? updateInProgress = null)
        {
            // Both conditions must hold. Otherwise nothing is sent, and the call only records that
            // it came too early.
            if (_deviceManager.DevicesLoaded && _communicationDataProvider.CanCommunicateToPlatform)
            {
                List<DeviceHardwareStateModel> deviceHardwareStates = new List<DeviceHardwareStateModel>();

                // Connection-class devices and autodetected devices are left out. Each remaining
                // device gives one entry, whose hardware id the factory looks up from the device's
                // runtime type.
                foreach (var device in _deviceManager.Devices.Where(d => d.FunctionalClass != DeviceFunctionalClass.DeviceConnection && !_deviceManager.AutodetectedDevices.Contains(d)))
                {
                    var status = GetDeviceHardwareStatus(device);
                    deviceHardwareStates.Add(new DeviceHardwareStateModel
                    {
                        HardwareId = _deviceFactory.GetDeviceIdByType(device.GetType()),
                        Name = device.InstanceName,
                        Status = status.Status,
                        StatusDescription = status.StatusDescription,
                        StatusDetail = status.StatusDetail
                    });
                }

                // A state passed by the caller, such as Offline from Shutdown, is kept. Otherwise
                // the sleeping flag chooses between Sleeping and Online.
                deviceState ??= _deviceStatusProvider.IsSleeping ? DeviceStatus.Sleeping : DeviceStatus.Online;
                var deviceStateToSend = new DeviceStateInfo()
                {
                    DeviceId = _communicationDataProvider.DeviceId,
                    IpAddress = SystemInfoHelper.GetIpAddress(),
                    Status = deviceState,
                    DeviceHardwareStates = deviceHardwareStates,
                    MemoryUsage = memoryUsage,
                    MemoryUsagePeak = memoryUsagePeak,
                    MemoryPlayerUsage = memoryPlayerUsage,
                    MemoryPlayerUsagePeak = memoryPlayerUsagePeak,
                    MemorySize = memorySize,
                    CpuUsage = cpuUsage,
                    CpuUsagePeak = cpuUsagePeak,
                    DiskUsage = diskUsage,
                    DiskSize = diskSize,
                    Time = DateTime.UtcNow,
                    PlayingItemsHistoriesIds = _historyService.GetCurrentPlayingHistoriesIds(),
                    UpdateInProgress = updateInProgress ?? _updateStatusProvider.UpdateInProgress,
                };

                // The client call is passed as a delegate so the health service runs it; the text
                // labels the operation.
                await _healthService.CallPlatformApi(async () => await _deviceManagementClient.SendHeartBeat(deviceStateToSend), "Send fwPlayer status");
            }
            else
            {
                _sendInitialStatusWasTooEarly = true;
            }
        }

        /// <summary>
        /// Unlike SendHeartBeat, this does not wait for devices to load, and it records nothing
        /// when the platform is unreachable.
        /// </summary>
        public async Task SendRuntimeInfo()
        {
            if (_communicationDataProvider.CanCommunicateToPlatform)
            {
                var displaySize = ScreenShotHelper.GetScreenSize();

                // The expiry date is looked up only when a certificate subject is configured. If
                // no store has a match, the date stays null, but the configured name is still
                // sent.
                string certificateName = _appSettingsProvider.GetValueOrDefault<string>("Api.Certificate.Subject");
                DateTime? certificateValidUntil = default;
                if (!string.IsNullOrEmpty(certificateName) && CertificateHelper.TryGetValidUntilInAnyStore(certificateName, out DateTime validUntil))
                {
                    certificateValidUntil = validUntil;
                }

                var devInfoDto = new UpdateDeviceInfoDto
                {
                    TimeZone = SystemInfoHelper.TimeZone,
                    OperationSystem = SystemInfoHelper.OperationSystem,
                    IpAddress = SystemInfoHelper.GetIpAddress(),
                    PlayerVersion = SystemInfoHelper.PlayerVersion,
                    RenderVersion = _rendererVersionManager.RendererVersion,
                    WatcherVersion = SystemInfoHelper.GetWatcherVersion(),
                    DisplayHeight = displaySize.Height,
                    DisplayWidth = displaySize.Width,
                    RebootAvailable = AutoRunHelper.IsRebootAvailable(),
                    UseHttps = NetworkHelper.GetUseHttps(_appSettingsProvider),
                    CertificateExpirationDate = certificateValidUntil,
                    CertificateName = certificateName,
                };

                await _healthService.CallPlatformApi(async () => await _deviceManagementClient.SendRuntimeInfo(devInfoDto), "Send runtime info");
            }
        }

        /// <summary>
        /// Checks communication itself, so an unreachable platform skips the Offline heartbeat
        /// without setting the too-early flag. If the devices are not loaded, however,
        /// SendHeartBeat still sets it.
        /// </summary>
        public async Task Shutdown()
        {
            if (_communicationDataProvider.CanCommunicateToPlatform)
            {
                await SendHeartBeat(DeviceStatus.Offline);
            }
        }

        /// <summary>
        /// Merges the generic state message, the type-specific checks and the device's connection
        /// state into one status, a list of details and a comma-joined description. The status
        /// starts at Ok. The printer, dispenser and collector checks each replace it, the monitor
        /// check can only set Error, and a Bad or UsbDisconnected state forces Error.
        /// </summary>
        private (DeviceHardwareStatus Status, DeviceHardwareStatusDetail[] StatusDetail, string StatusDescription) GetDeviceHardwareStatus(IDevice device)
        {
            List<string> descriptions = new List<string>();

            DeviceHardwareStatus deviceStatus = DeviceHardwareStatus.Ok;
            List<DeviceHardwareStatusDetail> statusDetails = new List<DeviceHardwareStatusDetail>();

            if (!string.IsNullOrEmpty(device.StateMessage))
            {
                descriptions.Add($"{device.StateMessage}");
            }

            // Only these two exact messages add a detail; any other message only contributes its
            // text to the description.
            switch (device.StateMessage)
            {
                case "Check device error":
                    statusDetails.Add(DeviceHardwareStatusDetail.UnknownError);
                    break;
                case "Device initialization error":
                    statusDetails.Add(DeviceHardwareStatusDetail.InitializationFailure);
                    break;
            }

            // If a device implements several of these interfaces, the last matching check decides
            // the status, because each assignment replaces the previous one.
            if (device is IPrinter printer)
            {
                deviceStatus = GetPrinterStatus(printer, statusDetails, descriptions);
            }

            if (device is ICardDispenser dispenser)
            {
                deviceStatus = GetCardDispenserStatus(dispenser, statusDetails, descriptions);
            }

            if (device is ICardCollector collector)
            {
                deviceStatus = GetCardCollectorStatus(collector, statusDetails, descriptions);
            }

            if (device is IMonitor monitor)
            {
                // A monitor that is off but in its sleeping state is not reported as unplugged.
                if (!monitor.IsPowerOn && !monitor.IsSleepingState)
                {
                    deviceStatus = DeviceHardwareStatus.Error;
                    descriptions.Add("monitor unplugged");
                }
            }

            // An Unknown status is kept even for a Bad or disconnected device, so a full card
            // collector still reports Unknown.
            if (device.State.In(DeviceState.Bad, DeviceState.UsbDisconnected) && deviceStatus != DeviceHardwareStatus.Unknown)
            {
                deviceStatus = DeviceHardwareStatus.Error;
            }

            // For example, a printer with message "Device initialization error" and NearEnd paper
            // gets Warning, details InitializationFailure and PaperLow, and the description
            // "Device initialization error, paper is near end". If its state is Bad, the status
            // becomes Error.
            return (deviceStatus, statusDetails.ToArray(), string.Join(", ", descriptions));
        }

        /// <summary>
        /// Checks jammed, then empty, then near end; the first match adds one description and one
        /// detail. Any other paper status adds nothing and returns Ok.
        /// </summary>
        private DeviceHardwareStatus GetPrinterStatus(IPrinter printer, List<DeviceHardwareStatusDetail> statusDetails, List<string> descriptions)
        {
            if (printer.LastPaperStatus == PaperStatus.Jammed)
            {
                descriptions.Add("paper jam");
                statusDetails.Add(DeviceHardwareStatusDetail.PaperJam);
                return DeviceHardwareStatus.Error;
            }
            else if (printer.LastPaperStatus == PaperStatus.Empty)
            {
                descriptions.Add("paper not present");
                statusDetails.Add(DeviceHardwareStatusDetail.PaperEmpty);
                return DeviceHardwareStatus.Error;
            }
            else if (printer.LastPaperStatus == PaperStatus.NearEnd)
            {
                descriptions.Add("paper is near end");
                statusDetails.Add(DeviceHardwareStatusDetail.PaperLow);
                return DeviceHardwareStatus.Warning;
            }

            return DeviceHardwareStatus.Ok;
        }

        /// <summary>
        /// Full returns Unknown and NearFull returns Error, both with the UnknownError detail and
        /// the status's description text. Other statuses add nothing and return Ok.
        /// </summary>
        private DeviceHardwareStatus GetCardCollectorStatus(ICardCollector collector, List<DeviceHardwareStatusDetail> statusDetails, List<string> descriptions)
        {
            if (collector.LastStatus == CardCollectorStatus.Full)
            {
                descriptions.Add(collector.LastStatus.GetDescription());
                statusDetails.Add(DeviceHardwareStatusDetail.UnknownError);
                return DeviceHardwareStatus.Unknown;
            }
            else if (collector.LastStatus == CardCollectorStatus.NearFull)
            {
                descriptions.Add(collector.LastStatus.GetDescription());
                statusDetails.Add(DeviceHardwareStatusDetail.UnknownError);
                return DeviceHardwareStatus.Error;
            }

            return DeviceHardwareStatus.Ok;
        }

        /// <summary>
        /// Translates a dispenser status into a hardware detail; any status not listed maps to
        /// Unknown.
        /// </summary>
        private DeviceHardwareStatusDetail MapCardDispenserStatus(CardDispenserStatus status)
        {
            switch (status)
            {
                case CardDispenserStatus.HardwareError:
                    return DeviceHardwareStatusDetail.CardDispencerHardwareError;

                case CardDispenserStatus.BrokenCard:
                    return DeviceHardwareStatusDetail.CardDispencerBrokenCard;

                case CardDispenserStatus.CardTakenPresenter:
                    return DeviceHardwareStatusDetail.CardDispencerCardInPresenter;

                case CardDispenserStatus.CardTakenEscrow:
                    return DeviceHardwareStatusDetail.CardDispencerCardInEscrow;

                case CardDispenserStatus.Jammed:
                    return DeviceHardwareStatusDetail.CardDispencerJammed;

                case CardDispenserStatus.Empty:
                    return DeviceHardwareStatusDetail.CardDispencerEmpty;

                case CardDispenserStatus.NearEnd:
                    return DeviceHardwareStatusDetail.CardDispencerEmptyLow;

                default:
                    return DeviceHardwareStatusDetail.Unknown;
            }
        }
    }
}

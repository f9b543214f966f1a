/*
 * Connects local parking devices to the parking server. Init loads the server's device
 * configuration once local devices are loaded, and subscribes to barcode and license plate
 * messages. Each message is matched by device name to a configuration item and sent to the server.
 * When access is granted, the barrier with the same gate and entrance side is unlocked. Plate
 * messages are also recorded per device with a global sequence number, so the newest entrance
 * recognition can be found on request or replayed after a delay. At most one replay is pending at
 * a time, guarded by a lock, and Dispose undoes the subscriptions and cancels that replay.
 */
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using NLog;
using GalraNo.ParkingManagement.Abstractions.Models;
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using PubSub;
using System.Collections.Concurrent;

namespace RALDATIA.Plugin.Parking;

public class ParkingManager
{
    /// <summary>
    /// Upper bound, inclusive, for the replay delay: 600 passes validation and 601 is rejected.
    /// </summary>
    public const int MaxReplayDelaySeconds = 600;
    private const string NoEntranceHardwareError = "There is no entrance license plate recognition hardware in the parking configuration.";
    private const string NoLicensePlateError = "There is no recognized license plate to process.";
    private const string ConfigurationIsNotLoadedError = "Parking configuration is not loaded.";

    /// <summary>
    /// Newest plate seen from one device. Sequence orders recognitions across all devices even when
    /// two timestamps are equal.
    /// </summary>
    private sealed record LastRecognition(
        string DeviceHardwareName,
        string LicensePlate,
        DateTime RecognizedAtUtc,
        long Sequence);

    /// <summary>
    /// Outcome of choosing an entrance camera: either a hardware item with its plate, which may be
    /// null, or an error text.
    /// </summary>
    private sealed record EntranceTarget(
        HardwareItemDto HardwareItem,
        string LicensePlate,
        string Error)
    {
        public static EntranceTarget Resolved(HardwareItemDto hardwareItem, string licensePlate)
            => new(hardwareItem, licensePlate, null);

        public static EntranceTarget Failed(string error)
            => new(null, null, error);

        /// <summary>
        /// Error wins. If there is no error, an empty plate still gives a reason to skip. For
        /// example, Resolved(item, null) has no Error, so GetEntranceLicensePlate returns it, but a
        /// replay skips it with NoLicensePlateError.
        /// </summary>
        public string SkipReason => Error ?? (string.IsNullOrEmpty(LicensePlate) ? NoLicensePlateError : null);
    }

    private readonly IDeviceManager _deviceManager;
    private readonly IGalraNoParkingClient _galraNoClient;
    private readonly ISubscriber _subscriber;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly Lock _replayLock = new();
    /// <summary>
    /// Keyed case-insensitively by device name, matching the case-insensitive lookup in
    /// FindHardwareItem. A new message from the same device overwrites its entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, LastRecognition> _recognitions = new(StringComparer.OrdinalIgnoreCase);
    private long _recognitionSequence;
    /// <summary>
    /// Volatile because event handlers and the replay task read it from other threads. Methods copy
    /// it to a local once so that their checks and later use see the same snapshot.
    /// </summary>
    private volatile DeviceConfigurationDto _configuration;
    /// <summary>
    /// The pending replay's source, or null; only read or changed while holding _replayLock.
    /// </summary>
    private CancellationTokenSource _replayCancellationTokenSource;

    public ParkingManager(IDeviceManager deviceManager, IGalraNoParkingClient galraNoClient, ISubscriber subscriber)
    {
        _deviceManager = deviceManager;
        _galraNoClient = galraNoClient;
        _subscriber = subscriber;
    }

    /// <summary>
    /// If devices were already loaded before Init, the configuration is requested right away;
    /// otherwise the DevicesLoaded event triggers it.
    /// </summary>
    public void Init()
    {
        if (_deviceManager.DevicesLoaded)
            OnDevicesLoaded(_deviceManager, EventArgs.Empty);
        _deviceManager.DevicesLoadedEvent += OnDevicesLoaded;
        _subscriber.Subscribe<BarcodeScannedMessage>(this, OnBarcodeScanned);
        _subscriber.Subscribe<LicensePlateRecognizedMessage>(this, OnLicensePlateRecognized);
    }

    public void Dispose()
    {
        _deviceManager.DevicesLoadedEvent -= OnDevicesLoaded;
        _subscriber.Unsubscribe<BarcodeScannedMessage>(this, OnBarcodeScanned);
        _subscriber.Unsubscribe<LicensePlateRecognizedMessage>(this, OnLicensePlateRecognized);
        // Also drops any delayed replay so it cannot run after disposal.
        CancelPendingReplay();
    }

    /// <summary>
    /// Validates the delay, the configuration and the entrance hardware before touching the pending
    /// replay, so a rejected request leaves an existing replay in place.
    /// </summary>
    public ScheduledLicensePlateReplayDto ScheduleLastLicensePlateReplay(int delaySeconds)
    {
        InvalidRequestDataException.ThrowIfTrue(
            delaySeconds < 0 || delaySeconds > MaxReplayDelaySeconds,
            $"'{nameof(delaySeconds)}' must be between 0 and {MaxReplayDelaySeconds}.");

        var configuration = _configuration;
        InvalidConfigurationException.ThrowIfTrue(
            configuration == null,
            "Parking configuration is not loaded. Check that the Parking plugin is enabled and the server is available.");

        InvalidRequestDataException.ThrowIfTrue(
            GetEntranceLicensePlateItems(configuration).Length == 0,
            NoEntranceHardwareError);

        CancellationTokenSource cancellationTokenSource;
        using (_replayLock.EnterScope())
        {
            // Scheduling replaces any earlier replay: the old one is cancelled, and this source
            // becomes the only one pending.
            CancelPendingReplayInternal();
            _replayCancellationTokenSource = cancellationTokenSource = new CancellationTokenSource();
        }

        var token = cancellationTokenSource.Token;
        // Resolved now only for logging and the returned DTO. The plate actually processed is
        // resolved again after the delay.
        var target = ResolveEntranceTarget();

        _logger.Info($"License plate '{target.LicensePlate}' of '{target.HardwareItem?.DeviceHardwareName}' " +
                     $"is scheduled to be processed in {delaySeconds} second(s).");

        // Started with CancellationToken.None so the task always runs and its finally block always
        // cleans up. Cancellation only interrupts the delay.
        _ = Task.Run(async () =>
        {
            try
            {
                // The delay is at most 600 seconds, which is 600000 ms and fits in an int. A delay
                // of 0 still runs on the background task.
                await Task.Delay(delaySeconds * 1000, token);

                // The last recognized license plate may change while the delay is pending.
                var current = ResolveEntranceTarget();
                // Skips when the configuration is missing, no entrance camera can be chosen, or
                // the chosen plate is empty.
                if (!string.IsNullOrEmpty(current.SkipReason))
                {
                    _logger.Warn("Delayed license plate processing is skipped. " + current.SkipReason);
                    return;
                }

                _logger.Info($"Processing license plate '{current.LicensePlate}' of " +
                             $"'{current.HardwareItem.DeviceHardwareName}' after a {delaySeconds} second(s) delay.");

                await ProcessLicensePlateRecognized(current.HardwareItem.DeviceHardwareName, current.LicensePlate);
            }
            catch (OperationCanceledException)
            {
                _logger.Info("Delayed license plate processing was cancelled.");
            }
            catch (Exception e)
            {
                _logger.Error(e, "Error delayed processing of the last license plate. Message: " + e.Message);
            }
            finally
            {
                using (_replayLock.EnterScope())
                {
                    // Disposes only if no newer schedule has replaced this source. Example:
                    // schedule A, then B before A fires. B already cancelled and disposed A's
                    // source, so A's finally sees a different reference and leaves B's source
                    // alone.
                    if (ReferenceEquals(_replayCancellationTokenSource, cancellationTokenSource))
                    {
                        _replayCancellationTokenSource.Dispose();
                        _replayCancellationTokenSource = null;
                    }
                }
            }
        }, CancellationToken.None);

        return new ScheduledLicensePlateReplayDto
        {
            DelaySeconds = delaySeconds,
            ProcessAtUtc = DateTime.UtcNow.AddSeconds(delaySeconds),
            LicensePlate = target.LicensePlate,
            DeviceHardwareName = target.HardwareItem?.DeviceHardwareName,
        };
    }

    /// <summary>
    /// Returns null only when there is an error. A resolved camera with no plate yet gives a DTO
    /// whose LicensePlate is null.
    /// </summary>
    public EntranceLicensePlateDto GetEntranceLicensePlate()
    {
        var target = ResolveEntranceTarget();
        if (!string.IsNullOrEmpty(target.Error))
        {
            _logger.Debug("Entrance license plate is not available. " + target.Error);
            return null;
        }

        return new EntranceLicensePlateDto
        {
            DeviceHardwareName = target.HardwareItem.DeviceHardwareName,
            LicensePlate = target.LicensePlate,
        };
    }

    /// <summary>
    /// Returns true if a pending replay existed and was cancelled.
    /// </summary>
    public bool CancelPendingReplay()
    {
        using (_replayLock.EnterScope())
            return CancelPendingReplayInternal();
    }

    /// <summary>
    /// An exception escaping an async void handler cannot be observed by the caller, so every
    /// failure is caught and logged here.
    /// </summary>
    private async void OnDevicesLoaded(object sender, EventArgs e)
    {
        try { await GetConfiguration(); }
        catch (Exception ex) { _logger.Error(ex, "Error get configuration. Message: " + ex.Message); }
    }

    private async Task GetConfiguration()
    {
        var configuration = await _galraNoClient.GetConfiguration(CancellationToken.None);
        // Stored before the check. CheckConfiguration only logs mismatches and keeps unsupported
        // or missing devices in the configuration.
        _configuration = configuration;
        CheckConfiguration();
    }

    private void CheckConfiguration()
    {
        foreach (var item in _configuration.Items)
        {
            var type = MapType(item.DeviceHardwareType);
            if (type == DeviceFunctionalClass.Unknown)
            {
                _logger.Error($"Device with type '{item.DeviceHardwareType}' is not supported.");
                continue;
            }

            var device = _deviceManager.FindDevice(type, item.DeviceHardwareName);
            if (device == null)
                _logger.Error($"Device with type '{item.DeviceHardwareType}' and name '{item.DeviceHardwareName}' is not found.");
        }
    }

    /// <summary>
    /// Any hardware type other than Im, Scanner and Barrier maps to Unknown, and CheckConfiguration
    /// reports it as unsupported.
    /// </summary>
    private DeviceFunctionalClass MapType(DeviceHardwareType type)
    {
        return type switch
        {
            DeviceHardwareType.Im => DeviceFunctionalClass.LicensePlateRecognition,
            DeviceHardwareType.Scanner => DeviceFunctionalClass.BarcodeScanner,
            DeviceHardwareType.Barrier => DeviceFunctionalClass.Lock,
            _ => DeviceFunctionalClass.Unknown
        };
    }

    private void OnLicensePlateRecognized(LicensePlateRecognizedMessage obj)
    {
        // Only messages with both a plate and a device name are remembered for replay, but every
        // message is still passed on for processing.
        if (!string.IsNullOrEmpty(obj.LicensePlate) && !string.IsNullOrEmpty(obj.DeviceName))
        {
            _recognitions[obj.DeviceName] = new LastRecognition(
                obj.DeviceName, obj.LicensePlate, DateTime.UtcNow, Interlocked.Increment(ref _recognitionSequence));
        }

        // Not awaited. ProcessLicensePlateRecognized catches its own exceptions, so nothing
        // escapes the subscriber callback.
        ProcessLicensePlateRecognized(obj.DeviceName, obj.LicensePlate);
    }

    private async Task ProcessLicensePlateRecognized(string deviceName, string licensePlate)
    {
        try
        {
            if (string.IsNullOrEmpty(licensePlate))
                return;

            // Returns null, already logged, when the configuration is not loaded or the name is
            // unknown.
            var hardwareItem = FindHardwareItem(deviceName);
            if (hardwareItem == null)
                return;

            var request = new LicensePlateRecognizedRequest()
            {
                DeviceHardwareName = hardwareItem.DeviceHardwareName,
                LicensePlate = licensePlate,
            };

            // The server decides access. The barrier is opened only when it returns AccessGranted.
            var response = await _galraNoClient.LicensePlateRecognized(request, CancellationToken.None);
            if (!response.AccessGranted)
            {
                _logger.Warn($"Access is not granted. Error code: {response.ErrorCode}. Error message: {response.ErrorMessage}");
                return;
            }

            await OpenBarrier(hardwareItem);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error process LicensePlateRecognized message. Message: " + e.Message);
        }
    }

    private async void OnBarcodeScanned(BarcodeScannedMessage obj)
    {
        try
        {
            if (string.IsNullOrEmpty(obj.Code))
                return;

            var hardwareItem = FindHardwareItem(obj.DeviceName);
            if (hardwareItem == null)
                return;

            // The code is sent together with the plate currently held by the camera on the same
            // gate and side, if any.
            var request = new CodeScannedRequest()
            {
                DeviceHardwareName = hardwareItem.DeviceHardwareName,
                Code = obj.Code,
                LicensePlate = GetLicensePlate(hardwareItem)
            };

            var response = await _galraNoClient.CodeScanned(request, CancellationToken.None);
            if (!response.AccessGranted)
            {
                _logger.Warn($"Access is not granted. Error code: {response.ErrorCode}. Error message: {response.ErrorMessage}.");
                return;
            }

            await OpenBarrier(hardwareItem);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error process BarcodeScanned message. Message: " + e.Message);
        }
    }

    /// <summary>
    /// Finds the Im item with the scanner's GateId and Entrance flag and reads that device's
    /// LastLicensePlate directly, not the recorded recognitions. Gives null if there is no such
    /// item or device.
    /// </summary>
    private string GetLicensePlate(HardwareItemDto hardwareItem)
    {
        var licensePlateItem = _configuration.Items.FirstOrDefault(x =>
            x.GateId == hardwareItem.GateId &&
            x.DeviceHardwareType == DeviceHardwareType.Im &&
            x.Entrance == hardwareItem.Entrance);
        if (licensePlateItem == null)
            return null;

        var type = MapType(licensePlateItem.DeviceHardwareType);
        var device = _deviceManager.FindDevice(type, licensePlateItem.DeviceHardwareName);
        if (device == null)
        {
            _logger.Error($"LPR device with name '{licensePlateItem.DeviceHardwareName}' is not found.");
            return null;
        }

        var licensePlateRecognitionDevice = (ILicensePlateRecognition)device;
        return licensePlateRecognitionDevice.LastLicensePlate;
    }

    private async Task OpenBarrier(HardwareItemDto hardwareItem)
    {
        _logger.Info("Access is granted.");
        // The barrier is matched like the camera: same GateId and same Entrance flag. Example: a
        // scanner on gate 3 with Entrance true opens the gate 3 barrier marked Entrance. With no
        // such item, only "Access is granted" is logged.
        var barrierDeviceInfo = _configuration.Items.FirstOrDefault(x =>
            x.GateId == hardwareItem.GateId &&
            x.DeviceHardwareType == DeviceHardwareType.Barrier &&
            x.Entrance == hardwareItem.Entrance);
        if (barrierDeviceInfo != null)
        {
            var type = MapType(barrierDeviceInfo.DeviceHardwareType);
            var barrierDevice = _deviceManager.FindDevice(type, barrierDeviceInfo.DeviceHardwareName);
            if (barrierDevice == null)
            {
                _logger.Error($"Barrier device with name '{barrierDeviceInfo.DeviceHardwareName}' is not found.");
                return;
            }

            var lockDevice = (ILock)barrierDevice;
            // Opening is done by unlocking the device as an ILock. A failed result is logged and
            // ends the call without retrying.
            var unlockResult = await lockDevice.UnLock();
            if (!unlockResult.IsSuccessful)
            {
                _logger.Error($"Open barrier error. Message '{unlockResult.Message}'.");
                return;
            }

            _logger.Info("Barrier openned.");
        }
    }

    /// <summary>
    /// Chooses the entrance camera with the highest recorded Sequence. Example: camera A recorded
    /// at sequence 5 and camera B at 7 gives B and its plate.
    /// </summary>
    private EntranceTarget ResolveEntranceTarget()
    {
        var configuration = _configuration;
        if (configuration == null)
            return EntranceTarget.Failed(ConfigurationIsNotLoadedError);

        var entrances = GetEntranceLicensePlateItems(configuration);
        if (entrances.Length == 0)
            return EntranceTarget.Failed(NoEntranceHardwareError);

        HardwareItemDto selected = null;
        LastRecognition latest = null;
        foreach (var item in entrances)
        {
            if (!_recognitions.TryGetValue(item.DeviceHardwareName, out var recognition))
                continue;

            if (latest == null || recognition.Sequence > latest.Sequence)
            {
                latest = recognition;
                selected = item;
            }
        }

        if (latest != null)
            return EntranceTarget.Resolved(selected, latest.LicensePlate);

        // With several entrance cameras and nothing recorded, there is no basis for a choice, so
        // it fails and lists the names.
        if (entrances.Length > 1)
        {
            return EntranceTarget.Failed(
                "There is no license plate recognized by an entrance camera to define the hardware, the " +
                $"configuration contains {entrances.Length} entrance license plate recognition devices: " +
                string.Join(", ", entrances.Select(x => x.DeviceHardwareName)) + ".");
        }

        // With a single entrance camera and nothing recorded, it falls back to that device's own
        // last plate, which may be null when the device or its plate is absent.
        var licensePlate = _deviceManager
            .FindLicensePlateRecognition(entrances[0].DeviceHardwareName)?.LastLicensePlate;
        return EntranceTarget.Resolved(entrances[0], licensePlate);
    }

    private HardwareItemDto FindHardwareItem(string deviceHardwareName)
    {
        var configuration = _configuration;
        if (configuration == null)
        {
            _logger.Warn("Parking configuration is not loaded. Hardware with name '" + deviceHardwareName + "' cannot be resolved.");
            return null;
        }

        // The first item whose name matches, ignoring case.
        var hardwareItem = configuration.Items.FirstOrDefault(
            x => string.Equals(x.DeviceHardwareName, deviceHardwareName, StringComparison.OrdinalIgnoreCase));
        if (hardwareItem == null)
            _logger.Warn("Hardware with name '" + deviceHardwareName + "' is not found.");
        return hardwareItem;
    }

    /// <summary>
    /// Entrance cameras are Im items with Entrance set, kept in configuration order.
    /// </summary>
    private static HardwareItemDto[] GetEntranceLicensePlateItems(DeviceConfigurationDto configuration)
    {
        return configuration.Items
            .Where(x => x.DeviceHardwareType == DeviceHardwareType.Im && x.Entrance)
            .ToArray();
    }

    /// <summary>
    /// The caller must hold _replayLock. The source is cancelled before it is disposed so that the
    /// pending Task.Delay ends with OperationCanceledException.
    /// </summary>
    private bool CancelPendingReplayInternal()
    {
        if (_replayCancellationTokenSource == null)
            return false;

        _replayCancellationTokenSource.Cancel();
        _replayCancellationTokenSource.Dispose();
        _replayCancellationTokenSource = null;
        return true;
    }
}

/*
 * Holds the configured hardware devices, finds them for callers, and runs two background loops
 * that track their health. LoadDevices builds the devices from the devices file through the
 * factory and registers each one with AddDevice. It then publishes a loaded message and starts the
 * reset loop. StartCheckingDevices adds a low-priority checking loop that uses the same
 * cancellation token. Failed checks and error state changes go into _devicesFailedTime, where the
 * reset loop retries TryInitialize after the reset interval. UnloadDevices cancels both loops and
 * releases every device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using NLog;
using PubSub;

namespace RALDATIA.Devices.Domain
{
	public class DeviceManager : IDeviceManager
	{
		/// <summary>
		/// Setting keys read in the constructor. The millisecond value wins when it is positive;
		/// otherwise the minute value is used.
		/// </summary>
		private const string CheckDevicesIntervalMin = nameof(DeviceManager) + ".CheckDevicesIntervalMin";
		public const string CheckDevicesIntervalMSec = nameof(DeviceManager) + ".CheckDevicesIntervalMSec";
		public const string ResetFailedDevicesIntervalMSec = nameof(DeviceManager) + ".ResetFailedDevicesIntervalMSec";

		private static readonly string DevicesFile = "devices.xml";
		/// <summary>
		/// Once this many reset intervals have passed since a card dispenser's failure time and it
		/// still fails, it is dropped from the reset list.
		/// </summary>
		private const int MaxAttemptsToRemoveFailedDevice = 3;
		private readonly TimeSpan _checkDeviceInterval;
		private readonly TimeSpan _resetFailedDevicesInterval;
		private readonly IDeviceFactory _deviceFactory;
		private readonly IPublisher _publisher;
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The device that CheckDevices is checking right now. The state-change handler ignores
		/// this device, so a failure found during its check is queued only once, by CheckDevices.
		/// </summary>
		private IDevice? _deviceInCheck;
		/// <summary>
		/// Stays null until LoadDevices runs and becomes null again after UnloadDevices.
		/// AddDevice(IDevice) needs it to be non-null.
		/// </summary>
		private List<IDevice>? _devices;
		private readonly List<IDevice> _autodetectedDevices;
		/// <summary>
		/// Stores whether each device's last check or initialization succeeded.
		/// LogCheckOrInitializeResult compares against it so errors are logged on a change of
		/// state, not on every pass. Entries are created in AddDevice, and its indexer needs that
		/// entry to exist.
		/// </summary>
		private readonly Dictionary<IDevice, bool> _devicesCheckOk = new();
		/// <summary>
		/// Maps each device waiting for reinitialization to the time its wait started. Concurrent
		/// because the state handler, the checking loop and the reset loop all change it.
		/// </summary>
		private readonly ConcurrentDictionary<IDevice, DateTime> _devicesFailedTime = new();
		/// <summary>
		/// Keeps the last reset error message for each device so the same message is not logged
		/// again.
		/// </summary>
		private readonly ConcurrentDictionary<IDevice, string> _devicesLastResetError = new();
		/// <summary>
		/// Non-null only between LoadDevices and UnloadDevices. It is the guard against a second
		/// load and the source of the loops' token.
		/// </summary>
		private CancellationTokenSource? _cancellationTokenSource;

		public DeviceManager(IDeviceFactory deviceFactory, IAppSettingsProvider appSettingsProvider, IPublisher publisher)
		{
			_deviceFactory = deviceFactory;
			_publisher = publisher;
			var msecInterval = appSettingsProvider.GetValueOrDefault(CheckDevicesIntervalMSec, 0);
			// Example: if MSec is 0 and Min is missing, the interval is 15 minutes. If MSec is
			// 500, the interval is 500 ms and Min is ignored.
			_checkDeviceInterval = msecInterval > 0
				? TimeSpan.FromMilliseconds(msecInterval)
				: TimeSpan.FromMinutes(appSettingsProvider.GetValueOrDefault(CheckDevicesIntervalMin, 15));
			_resetFailedDevicesInterval = TimeSpan.FromMilliseconds(appSettingsProvider.GetValueOrDefault(ResetFailedDevicesIntervalMSec, 10000));
			_autodetectedDevices = new List<IDevice>();
		}

		/// <summary>
		/// Returns a read-only wrapper over the live list, or null when no devices are loaded.
		/// </summary>
		public IReadOnlyCollection<IDevice>? Devices => _devices?.AsReadOnly();
		public IReadOnlyCollection<IDevice>? AutodetectedDevices => _autodetectedDevices?.AsReadOnly();

		public bool DevicesLoaded { get; private set; }

		public event EventHandler? DevicesLoadedEvent;
		public event EventHandler? DevicesChanged;

		public static string GetDevicesFilePath()
		{
			return FileHelper.BuildFullPath(DevicesFile);
		}

		/// <summary>
		/// True for null, for the empty string, and for "default" in any letter case.
		/// </summary>
		public static bool IsDefaultDeviceName(string? instanceName) =>
			string.IsNullOrEmpty(instanceName) ||
			string.Equals(instanceName, "default", StringComparison.InvariantCultureIgnoreCase);

		public async Task LoadDevices()
		{
			// A second load without an unload in between throws here. After UnloadDevices, loading
			// works again.
			if (_cancellationTokenSource != null)
				throw new InvalidOperationException("Devices already loaded");

			var devices = await _deviceFactory.BuildDevices(GetDevicesFilePath());
			// Each device goes through AddDevice, so it is subscribed and checked for an error
			// state, and DevicesChanged fires once for each device.
			_devices = new List<IDevice>();
			foreach (var device in devices)
				AddDevice(device);

			DevicesLoaded = true;
			DevicesLoadedEvent?.Invoke(this, EventArgs.Empty);
			_publisher.Publish(new DeviceHardwareLoaded());

			// The token source is created only after the loaded event and message are sent.
			// StartCheckingDevices reads it, so it must be called after this method.
			_cancellationTokenSource = new CancellationTokenSource();
			var token = _cancellationTokenSource.Token;
			ThreadPool.QueueUserWorkItem(_ => ResetDevices(token));
		}

		public async Task UnloadDevices()
		{
			if (_cancellationTokenSource != null)
			{
				// Cancelling stops the reset loop and the checking loop, because both observe this
				// token.
				await _cancellationTokenSource.CancelAsync();
				_cancellationTokenSource.Dispose();
			}

			_cancellationTokenSource = null;
			_devicesFailedTime.Clear();
			_devicesLastResetError.Clear();

			// Releases devices one by one. A failed release is logged and the next device is still
			// released.
			var devices = Devices;
			if (devices != null)
			{
				foreach (var device in devices)
					await ReleaseDeviceWithLogging(device);
			}

			DevicesLoaded = false;
			_devices = null;
		}

		public void AddDevice(IDevice device)
		{
			_devices!.Add(device);
			// Starting at true means the device's first failure is logged as an error.
			_devicesCheckOk[device] = true;
			device.PropertyChanged += OnDevicePropertyChanged;
			// A device that is already in error when it is added goes straight into the reset
			// list.
			AddDeviceToResetListIfError(device);
			DevicesChanged?.Invoke(this, EventArgs.Empty);
		}

		public async Task<IDevice> AddDevice(DeviceConfiguration deviceConfiguration)
		{
			var device = await _deviceFactory.CreateDevice(deviceConfiguration);
			// The factory gives null for an entry it leaves out; such a device is not added.
			if (device != null)
				AddDevice(device);
			return device;
		}

		public async Task<IDevice> AddAutodetectedDevice(DeviceConfiguration deviceConfiguration)
		{
			var device = await _deviceFactory.CreateDevice(deviceConfiguration);
			if (device != null)
				AddAutodetectedDevice(device);
			return device;
		}

		public void AddAutodetectedDevice(IDevice device)
		{
			_autodetectedDevices.Add(device);
		}

		/// <summary>
		/// Reacts only to State changes, so a device that moves into Error or RequireRelease is
		/// queued for reinitialization.
		/// </summary>
		private void OnDevicePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var device = (IDevice) sender!;
			if (e.PropertyName == nameof(IDevice.State))
				AddDeviceToResetListIfError(device);
		}

		private void AddDeviceToResetListIfError(IDevice device)
		{
			// Pos32 devices are never reset. The device being checked is left for CheckDevices to
			// handle.
			if (device.FunctionalClass == DeviceFunctionalClass.Pos32 ||
			    ReferenceEquals(_deviceInCheck, device))
				return;

			if (device.State.In(DeviceState.Error, DeviceState.RequireRelease))
			{
				// An existing entry is left alone, so repeated error notifications do not push
				// back the device's first failure time.
				if (_devicesFailedTime.ContainsKey(device))
					return;

				AddDeviceToResetList(device);
				LogCheckOrInitializeResult("State changed to Error", device, new DeviceOperationResult(false, "Device state was set to Error"));
			}
		}

		private void AddDeviceToResetList(IDevice device)
		{
			// Devices that are not in the main list, such as autodetected ones, are not queued.
			// When the list is null, the comparison is false and the device is added anyway.
			if (Devices?.Contains(device) == false)
				return;

			// Adding an existing device resets its time to now, which restarts its wait before the
			// next retry.
			_devicesFailedTime.AddOrUpdate(device, DateTime.UtcNow, (_, _) => DateTime.UtcNow);
		}

		public void StartCheckingDevices()
		{
			_logger.Trace($"Start checking devices every {_checkDeviceInterval.TotalMinutes} minutes");
			var thread = new Thread(CheckDevicesThread)
			{
				Priority = ThreadPriority.Lowest,
				IsBackground = true
			};
			// Throws NullReferenceException if LoadDevices has not run, because there is no token
			// source yet.
			thread.Start(_cancellationTokenSource!.Token);
		}

		public IDevice? FindDevice(DeviceFunctionalClass functionalClass, string? instanceName = null)
		{
			if (Devices == null)
				return null;

			// Devices are sorted by InstanceName, so the default choice does not depend on the
			// order in which they were added.
			var devices = Devices.Where(d => d.FunctionalClass == functionalClass).OrderBy(d => d.InstanceName).ToArray();
			if (!IsDefaultDeviceName(instanceName))
			{
				return devices.FirstOrDefault(d => string.Equals(d.InstanceName, instanceName, StringComparison.InvariantCultureIgnoreCase));
			}

			// For a default name, the first Working device by name wins. If none is Working, the
			// first device of the class is returned whatever its state. Example: B is Working and
			// A is in Error, so B is returned.
			var workingDevices = devices.Where(d => d.State == DeviceState.Working).ToArray();
			return workingDevices.FirstOrDefault() ?? devices.FirstOrDefault();
		}

		private IDevice? FindDevice<T>(DeviceFunctionalClass functionalClass, Func<T, bool> predicate)
		{
			if (Devices == null)
				return null;

			var devices = Devices.Where(d => d.FunctionalClass == functionalClass).OrderBy(d => d.InstanceName).ToArray();
			// Each device of the class is cast to T before the predicate runs. A device that does
			// not implement T throws InvalidCastException.
			return devices.FirstOrDefault(x => predicate((T) x));
		}

		private IDevice? FindDevice(DeviceFunctionalClass functionalClass, Guid id)
		{
			return Devices?.Where(d => d.FunctionalClass == functionalClass)
				.FirstOrDefault(d => d.Id == id);
		}

		public IDevice GetDevice(DeviceFunctionalClass functionalClass, string? instanceName = null)
		{
			var d = FindDevice(functionalClass, instanceName);
			DeviceNotFoundException.ThrowIfNull(d, functionalClass, instanceName);
			return d!;
		}

		private async Task<IDevice> GetDevice<T>(DeviceFunctionalClass functionalClass, Func<T, bool> predicate,
			bool reCheckIfNoDeviceFound)
		{
			var device = FindDevice(functionalClass, predicate);

			// When a recheck is requested, every device of the class runs Check, which can refresh
			// its state. The search then runs a second time.
			if (device == null && Devices != null && reCheckIfNoDeviceFound)
			{
				foreach (var deviceToCheck in Devices.Where(x => x.FunctionalClass == functionalClass))
					await deviceToCheck.Check();

				device = FindDevice(functionalClass, predicate);
			}

			if (device == null)
			{
				var classDevices = Devices?.Where(d => d.FunctionalClass == functionalClass).ToArray() ?? Array.Empty<IDevice>();
				if (classDevices.Any())
				{
					var classDevicesNames = classDevices.Select(x => x.InstanceName).ToArray();
					_logger.Warn($"Device '{functionalClass}' not found by additional properties. Exisring devices: {string.Join(", ", classDevicesNames)}");
				}
			}

			// The exception reports the name "Default" because this lookup uses a predicate, not a
			// name.
			DeviceNotFoundException.ThrowIfNull(device, functionalClass, "Default");
			return device!;
		}

		public IPrinter GetPrinter(string? instanceName = null) => (IPrinter) GetDevice(DeviceFunctionalClass.Printer, instanceName);
		public IRfidReader GetRfidReader(string? instanceName = null) => (IRfidReader) GetDevice(DeviceFunctionalClass.RfidReader, instanceName);
		public IBarcodeScanner GetBarcodeScanner(string? instanceName = null) => (IBarcodeScanner) GetDevice(DeviceFunctionalClass.BarcodeScanner, instanceName);
		public IProximitySensor GetProximitySensor(string? instanceName = null) => (IProximitySensor) GetDevice(DeviceFunctionalClass.ProximitySensor, instanceName);
		public IPhone GetPhone(string? instanceName = null) => (IPhone) GetDevice(DeviceFunctionalClass.Phone, instanceName);
		public ISpeaker GetSpeaker(string? instanceName = null) => (ISpeaker) GetDevice(DeviceFunctionalClass.Speaker, instanceName);
		public ICamera GetCamera(string? instanceName = null) => (ICamera) GetDevice(DeviceFunctionalClass.Camera, instanceName);
		public IMonitor GetMonitor(string? instanceName = null) => (IMonitor) GetDevice(DeviceFunctionalClass.MonitorWatchdog, instanceName);
		public ILock GetLock(string? instanceName = null) => (ILock) GetDevice(DeviceFunctionalClass.Lock, instanceName);
		public ILed GetLed(string? instanceName = null) => (ILed) GetDevice(DeviceFunctionalClass.Led, instanceName);
		public ICardDispenser GetCardDispenser(string? instanceName = null) => (ICardDispenser) GetDevice(DeviceFunctionalClass.CardDispenser, instanceName);
		public ICardCollector GetCardCollector(string? instanceName = null) => (ICardCollector) GetDevice(DeviceFunctionalClass.CardCollector, instanceName);
		public IDocumentScanner GetDocumentScanner(string? instanceName = null) => (IDocumentScanner) GetDevice(DeviceFunctionalClass.DocumentScanner, instanceName);

		public async Task<ICardDispenser> GetAvailableCardDispenser(CardDispenserAction action)
		{
			// Only DropCard and MoveCardToFront have a set of allowed states. Any other action
			// throws before a device is searched for.
			var deviceStates = action switch
			{
				CardDispenserAction.DropCard => CardDispenserConstants.CardDropAvailableStates,
				CardDispenserAction.MoveCardToFront => CardDispenserConstants.CardMoveToFrontAvailableStates,
				_ => throw new InvalidOperationException($"Unexpected {nameof(CardDispenserAction)} value '{action}'")
			};
			
			// The dispenser must match on State, LastStatus and LastCardStatus at the same time.
			// If none matches, the dispensers are rechecked once before DeviceNotFoundException is
			// thrown.
			var device = await GetDevice<ICardDispenser>(DeviceFunctionalClass.CardDispenser,
				x => x.State.In(deviceStates) &&
				     x.LastStatus.In(CardDispenserConstants.CardOperationAvailableTDeviceStatuses) &&
				     x.LastCardStatus.In(CardDispenserConstants.CardPresenceWithMonitoringStatuses),
				reCheckIfNoDeviceFound: true);
			return (ICardDispenser) device;
		}

		public IPaymentTerminal GetPaymentTerminal(string? instanceName = null) =>
			(IPaymentTerminal) GetDevice(DeviceFunctionalClass.PaymentTerminal, instanceName);

		public ILedDisplay GetLedDisplay(string? instanceName = null) =>
			(ILedDisplay) GetDevice(DeviceFunctionalClass.LedDisplay, instanceName);

		public IDevice GetDevice(DeviceFunctionalClass functionalClass, Guid id)
		{
			var d = FindDevice(functionalClass, id);
			DeviceNotFoundException.ThrowIfNull(d, functionalClass, id.ToString());
			return d!;
		}

		public ILock GetLock(Guid id) => (ILock) GetDevice(DeviceFunctionalClass.Lock, id);
		public ILed GetLed(Guid id) => (ILed) GetDevice(DeviceFunctionalClass.Led, id);

		public IMonitor[] GetMonitors()
		{
			if (Devices == null)
				return Array.Empty<IMonitor>();

			// Casts each MonitorWatchdog device to IMonitor. Returns an empty array when no
			// devices are loaded.
			return Devices.Where(d => d.FunctionalClass == DeviceFunctionalClass.MonitorWatchdog)
				.Select(d => (IMonitor) d).ToArray();
		}

		/// <summary>
		/// Loop run on the dedicated thread started by StartCheckingDevices. The token is passed in
		/// as the thread start argument.
		/// </summary>
		private async void CheckDevicesThread(object? target)
		{
			var cancellationToken = (CancellationToken)target!;
			while (true)
			{
				try
				{
					await CheckDevices();
					// Cancellation is checked after the wait, so a token cancelled during the wait
					// ends the loop before the next check.
					await _checkDeviceInterval.DelayWithTry(cancellationToken);
					if (cancellationToken.IsCancellationRequested)
						break;
				}
				catch (TaskCanceledException)
				{
					break;
				}
				catch (Exception e)
				{
					_logger.Fatal(e, "Check devices exception: " + e.Message);
					// After an unexpected error the loop waits a full interval before retrying, so
					// it cannot retry in a tight loop.
					await _checkDeviceInterval.DelayWithTry(cancellationToken);
					if (cancellationToken.IsCancellationRequested)
						break;
				}
			}
		}

		private async Task CheckDevices()
		{
			_logger.Trace("Checking devices");
			// Pos32 devices and autodetected devices are never checked here.
			foreach (var device in Devices!.Where(d => d.FunctionalClass != DeviceFunctionalClass.Pos32 && 
			                                           !_autodetectedDevices.Contains(d)))
			{
				try
				{
					// Set before Check so that a state change raised during the check does not
					// also queue the device through the handler.
					_deviceInCheck = device;
					var result = await device.Check();
					// A Busy result is not queued for reset. It still goes to
					// LogCheckOrInitializeResult, which counts it as not ok.
					if (!result.IsSuccessful && result.FailReason != DeviceOperationFailReason.Busy)
					{
						AddDeviceToResetList(device);
					}
					LogCheckOrInitializeResult("Check fail", device, result);
				}
				catch (Exception e)
				{
					// An exception is logged per device so the remaining devices are still
					// checked.
					_logger.Fatal(e, "Check device " + device.InstanceName + " exception: " + e.Message);
				}
			}

			_deviceInCheck = null;
			_logger.Trace("Checking devices done");
		}

		private async void ResetDevices(CancellationToken cancellationToken)
		{
			while (true)
			{
				try
				{
					if (_devicesFailedTime.Count > 0)
					{
						// Works on a snapshot of the keys, so entries added or removed during the
						// pass do not break the loop.
						foreach (var device in _devicesFailedTime.Keys.ToArray())
						{
							if (cancellationToken.IsCancellationRequested)
								break;

							// Skips devices whose wait has not yet passed the reset interval.
							// Example: with 10000 ms, a device that failed 8000 ms ago is skipped.
							if (!_devicesFailedTime.TryGetValue(device, out var startTime) || DateTime.UtcNow - startTime <= _resetFailedDevicesInterval)
								continue;

							// If a later check succeeded, the entry is removed without
							// reinitializing the device.
							if (_devicesCheckOk.ContainsKey(device) && _devicesCheckOk[device])
							{
								_devicesFailedTime.TryRemove(device, out _);
								continue;
							}

							var result = await device.TryInitialize();
							var success = result.IsSuccessful;
							if (result.FailReason == DeviceOperationFailReason.Busy)
							{
								// When initialization reports Busy, the start time is set to now,
								// so the next attempt waits a full interval.
								_devicesFailedTime.AddOrUpdate(device, _ => DateTime.UtcNow, (_, _) => DateTime.UtcNow);
								LogResetError(device, result);
								continue;
							}

							if (!success)
							{
								// A dictionary holds at most one entry per key, so this finds the
								// single start time of this device.
								var resetDevices = _devicesFailedTime.Where(x => x.Key == device).ToArray();
								int resetAttemptsCount = 0;
								if (resetDevices.Any())
								{
									// Elapsed time divided by the interval, in whole milliseconds.
									// Example: failed 31000 ms ago with a 10000 ms interval gives
									// 3.
									resetAttemptsCount = resetDevices.Select(x => x.Value).Select(
										x => (int) (DateTime.UtcNow - x).TotalMilliseconds).Max() / (int)_resetFailedDevicesInterval.TotalMilliseconds;
								}
								// Only card dispensers are dropped after enough attempts. They
								// stay in Devices and only leave the reset list.
								if (resetAttemptsCount >= MaxAttemptsToRemoveFailedDevice && device.FunctionalClass == DeviceFunctionalClass.CardDispenser)
								{
									_logger.Warn($"Device of class {DeviceFunctionalClass.CardDispenser} is removed after {resetAttemptsCount} reset attempts. Exisring devices: {string.Join(", ", Devices.Select(x => $"{x.FunctionalClass}:{x.InstanceName}"))}");
									_devicesFailedTime.TryRemove(device, out _);
									continue;
								}

								LogResetError(device, result);
								continue;
							}
							_devicesFailedTime.TryRemove(device, out _);
							// On success the entry is removed. Some devices ask for this message
							// to be logged at Debug instead of Info.
							_logger.Log(device.LogReinitializationAsDebug ? LogLevel.Debug : LogLevel.Info, $"Device '{device.InstanceName}' reinitialized");
						}
					}
				}
				catch (TaskCanceledException)
				{
					break;
				}
				catch (Exception e)
				{
					_logger.Fatal(e, $"Reset devices exception: {e.Message}");
				}
				finally
				{
					// The delay runs after every pass, including one that threw, so an error
					// cannot make the loop spin. A cancelled delay returns early and the check
					// below ends the loop (a throw here would escape this async void method).
					if (!cancellationToken.IsCancellationRequested)
						await _resetFailedDevicesInterval.DelayWithTry(cancellationToken);
				}

				if (cancellationToken.IsCancellationRequested)
					break;
			}
		}

		private void LogResetError(IDevice device, DeviceOperationResult result)
		{
			// A null message counts as empty. The same message repeated for a device is logged
			// once, until a different message replaces it.
			var message = result.Message ?? string.Empty;
			if (_devicesLastResetError.TryGetValue(device, out var lastError) && lastError == message)
			{
				return;
			}
			_devicesLastResetError[device] = message;
			// A postponed operation is logged as Info, and any other failure as Error.
			if (result.FailReason == DeviceOperationFailReason.PostponedOperation)
			{
				_logger.Info($"Reinitialization postponed. Device: '{device.InstanceName}'. Message: {message}");
			}
			else
			{
				_logger.Error($"Reinitialization fail. Device: '{device.InstanceName}'. Message: {message}");
			}
		}

		private async Task ReleaseDeviceWithLogging(IDevice device)
		{
			var result = await device.Release();
			if (!result.IsSuccessful)
			{
				_logger.Error($"Error release device '{device.InstanceName}'. Error: {result.Message}");
			}

		}

		private void LogCheckOrInitializeResult(string action, IDevice device, DeviceOperationResult result)
		{
			// A Busy result counts as not ok even when it is marked successful.
			var isOk = result.IsSuccessful && result.FailReason != DeviceOperationFailReason.Busy;
			if (isOk)
			{
				// Logs only the change from failing to ok.
				if (!_devicesCheckOk[device])
					_logger.Log(NLog.LogLevel.Trace, "Device '" + device.InstanceName + "' is working ok now");
			}
			else
			{
				// The error is logged only on the change from ok to failing, and not when the
				// device is in RequireRelease.
				if (_devicesCheckOk[device] && device.State != DeviceState.RequireRelease)
				{
					_logger.Log(LogLevel.Error, $"{action}. Device '{device.InstanceName}'. Error: {result.Message}");
				}

				// Flags a device that reports a good state although the operation failed.
				if (device.State.In(DeviceBase<object>.GoodStates))
				{
					_logger.Log(LogLevel.Error, "Good device state after 'check device' error!!!");
				}
			}

			_devicesCheckOk[device] = isOk;
		}

		public int RemoveAllAutodetectedDevice(Predicate<IDevice> predicate)
		{
			// Returns how many autodetected devices matched and were removed.
			return _autodetectedDevices.RemoveAll(predicate);
		}
	}
}

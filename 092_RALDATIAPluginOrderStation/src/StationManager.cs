/*
 * Drives storage compartment locks and LEDs for the order station. The storage layout is loaded
 * lazily from the platform's terminal state on the first call that needs it; that same first call
 * also starts a background loop that keeps polling any lock whose door reads open or whose lock
 * reads unlocked. When nothing is open, the loop sleeps on _semaphoreCheckLocks, and each unlock
 * operation wakes it after a settle delay. Door events, lock and unlock calls and auto-lock timers
 * all end in HandleLedState. HandleLedState derives the LED colours from each lock's cached last
 * states.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Plugin.OrderStation.Extensions;
using RALDATIA.Plugin.OrderStation.Interfaces;
using RALDATIA.Plugin.OrderStation.Models;
using GalraNo.OrderManagement.Abstractions.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using System.Diagnostics;

namespace RALDATIA.Plugin.OrderStation;

public class StationManager : IStationManager
{
    /// <summary>
    /// Settle time allowed after an unlock command before the lock state is polled.
    /// </summary>
    static readonly TimeSpan TimeToOpenLock = TimeSpan.FromMilliseconds(2000);
    /// <summary>
    /// Settle time allowed after a lock command before LockStorages verifies the state.
    /// </summary>
    static readonly TimeSpan TimeToCloseLock = TimeSpan.FromMilliseconds(1000);

    /// <summary>
    /// Starts at zero, so the open-locks loop blocks until an unlock releases it. The semaphore has
    /// no maximum count, so releases made while the loop is busy accumulate and let later idle
    /// waits pass immediately.
    /// </summary>
    readonly SemaphoreSlim _semaphoreCheckLocks = new SemaphoreSlim(0);

    /// <summary>
    /// Null until LoadConfiguration completes. Each load replaces the whole array rather than
    /// changing it, so code that captured the old array keeps using the old entries.
    /// </summary>
    Storage[] _storages;
    readonly IGalraNoOrderStationClient _galraNoClient;
    readonly IHealthService _healthService;
    readonly IDeviceManager _deviceManager;
    readonly INotificationManager _notificationManager;
    CancellationTokenSource _cancellationTokenSource;
    /// <summary>
    /// Set only after the first successful load in InitIfNecessary.
    /// </summary>
    bool _initialized;
    readonly SemaphoreSlim _semaphoreInit = new SemaphoreSlim(1, 1);
    readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public StationManager(IGalraNoOrderStationClient galraNoClient,
        IHealthService healthService,
        IDeviceManager deviceManager,
        INotificationManager notificationManager)
    {
        _galraNoClient = galraNoClient;
        _healthService = healthService;
        _deviceManager = deviceManager;
        _notificationManager = notificationManager;
        // Device loading and configuration loading can finish in either order. This handler covers
        // devices that finish loading later; the DevicesLoaded check in LoadConfiguration covers
        // devices that were already loaded.
        _deviceManager.DevicesLoadedEvent += OnDevicesLoaded;
    }

    void OnDevicesLoaded(object sender, EventArgs e)
    {
        // Skipped before the first load, because SubscribeForLockEvents reads _storages.
        if(_initialized)
            SubscribeForLockEvents();
    }

    public async Task LoadConfiguration(CancellationToken token)
    {
        var newState = await _healthService.CallPlatformApi(() => _galraNoClient.GetTerminalState(token), "Get terminal state", null, false);

        _storages = newState.Storages.Select(x => new Storage(x.Id)
            {
                LedDeviceHardwareId = x.LedDeviceHardwareId,
                ExternalLedPort = x.LedPort,
                InternalLedPort = x.LedPort + 5,
                LockDeviceHardwareId = x.LockDeviceHardwareId,
                LockPort = x.LockPort
            })
            .ToArray();

        if(_deviceManager.DevicesLoaded)
            SubscribeForLockEvents();
    }

    void SubscribeForLockEvents()
    {
        // Only lock devices referenced by at least one storage are hooked. The handler itself
        // resolves which storage an event belongs to.
        foreach(var @lock in _deviceManager.Devices.Where(d => d.FunctionalClass == DeviceFunctionalClass.Lock))
        {
            if(_storages.Any(s => s.LockDeviceHardwareId == @lock.Id))
            {
                ((ILock)@lock).DoorReadStateChanged += OnDoorStateChanged;
            }
        }
    }

    /// <summary>
    /// An event handler, hence async void: the lock device that raises the event gets no result or
    /// exception back.
    /// </summary>
    async void OnDoorStateChanged(ILock sender, int port, bool isDoorClosed)
    {
        // Matches on both device id and port, because one lock device can serve several storages.
        // Events from ports with no storage are ignored.
        var storage = _storages.FirstOrDefault(s => s.LockDeviceHardwareId == sender.Id && s.LockPort == port);
        if(storage != null)
        {
            await HandleLedState(storage);
            await _notificationManager.StationDoorStateChanged(storage.Id, isDoorClosed);
        }
    }

    public async Task<DeviceOperationResult> UnlockStorage(Guid storageId, int autoLockTimeoutMilliseconds)
    {
        return await UnlockStorages(new[] { storageId }, autoLockTimeoutMilliseconds);
    }

    /// <summary>
    /// Attempts every unlock even after a failure and returns the last failing result. For example,
    /// if A succeeds, B fails and C succeeds, all three are unlocked where possible and B's result
    /// is returned. The result reflects only the unlock commands, not the later background checks.
    /// </summary>
    public async Task<DeviceOperationResult> UnlockStorages(Guid[] storagesIds, int autoLockTimeoutMilliseconds)
    {
        var globalResult = new DeviceOperationResult(true);

        // Throws before anything is unlocked if an id is unknown or repeated. For example, ids [A,
        // A] find one storage against two ids, which gives "Storages not found".
        Storage[] storages = await GetStorages(storagesIds);
        // Throws before any unlock if a storage has no lock device.
        ILock[] locksDevices = GetLocks(storages);
        foreach (var storage in storages)
        {
            var result = await GetLock(locksDevices, storage).UnLock(storage.LockPort);
            if(result.IsSuccessful == false)
                globalResult = result;

            await HandleLedState(storage);

            // Cancels an earlier auto-lock so it cannot relock the freshly opened door at its old
            // deadline.
            if(storage.AutoLockCancellationTokenSource != null)
                await storage.AutoLockCancellationTokenSource.CancelAsync();
        }

        foreach (var storage in storages)
        {
            // A zero or negative timeout means no auto-lock; the storage stays unlocked until it
            // is locked explicitly.
            if(autoLockTimeoutMilliseconds <= 0)
                continue;

            storage.AutoLockCancellationTokenSource = new CancellationTokenSource();
            // Not awaited. AutoLockThread is async void and returns at its first await, so the
            // CheckLock that follows runs right away, not after the timeout.
            Task.Run(async () =>
            {
                AutoLockThread(storage, autoLockTimeoutMilliseconds, storage.AutoLockCancellationTokenSource.Token);
                await GetLock(locksDevices, storage).CheckLock(storage.LockPort);
            });
        }

        // Not awaited, so this method returns before the check. After TimeToOpenLock, each lock is
        // checked and then the open-locks loop is woken.
        Task.Run(async () =>
        {
            await Task.Delay(TimeToOpenLock);
            foreach(var storage in storages)
            {
                await GetLock(locksDevices, storage).CheckLock(storage.LockPort);
            }

            _semaphoreCheckLocks.Release();
        });

        return globalResult;
    }

    public async Task<DeviceOperationResult> LockStorage(Guid storageId)
    {
        return await LockStorages(new[] { storageId });
    }

    /// <summary>
    /// Stops at the first failed Lock command, so later storages never receive one. For example, if
    /// the second of three fails, the third stays unlocked and no LEDs are updated for any of them,
    /// because LED updates happen only in the second loop.
    /// </summary>
    public async Task<DeviceOperationResult> LockStorages(Guid[] storagesIds)
    {
        Storage[] storages = await GetStorages(storagesIds);
        ILock[] locksDevices = GetLocks(storages);
        foreach (var storage in storages)
        {
            var result = await GetLock(locksDevices, storage).Lock(storage.LockPort);
            if(result.IsSuccessful == false)
                return result;
        }

        await Task.Delay(TimeToCloseLock);

        foreach (var storage in storages)
        {
            var result = await GetLock(locksDevices, storage).CheckLock(storage.LockPort);
            if (result.IsSuccessful == false)
                return result;

            // LEDs are updated only after the state has been checked.
            await HandleLedState(storage);
            if(storage.AutoLockCancellationTokenSource != null)
            {
                await storage.AutoLockCancellationTokenSource.CancelAsync();
                // Clearing the source means a later unlock has no pending timer to cancel.
                storage.AutoLockCancellationTokenSource = null;
            }
        }

        return new DeviceOperationResult(true);
    }

    /// <summary>
    /// Unlocks every storage that has a lock device, without an auto-lock. Only on success does it
    /// check each lock after TimeToOpenLock and then wake the loop.
    /// </summary>
    public async Task<DeviceOperationResult> UnlockStorages()
    {
        var result = await LockUnlockStorages(@lock: false);
        if(result.IsSuccessful)
        {
            Task.Run(async () =>
            {
                await Task.Delay(TimeToOpenLock);
                foreach(var storage in _storages.Where(s => s.LockDeviceHardwareId != null))
                {
                    var lockDevice = GetLock(storage);
                    var res = await lockDevice.CheckLock(storage.LockPort);
                    // An unsuccessful check returns before Release, so the loop stays idle if it
                    // was waiting.
                    if(!res.IsSuccessful)
                        return;
                }

                _semaphoreCheckLocks.Release();
            });
        }

        return result;
    }

    public async Task<DeviceOperationResult> LockStorages()
    {
        return await LockUnlockStorages(@lock: true);
    }

    /// <summary>
    /// Storages without a lock device are skipped, and the method stops at the first failing
    /// device. No LEDs are updated here.
    /// </summary>
    async Task<DeviceOperationResult> LockUnlockStorages(bool @lock)
    {
        await InitIfNecessary();

        foreach (var storage in _storages.Where(s => s.LockDeviceHardwareId != null))
        {
            var lockDevice = GetLock(storage);
            var res = @lock ? await lockDevice.Lock(storage.LockPort) : await lockDevice.UnLock(storage.LockPort);
            if(!res.IsSuccessful)
                return res;
        }

        return new DeviceOperationResult(true);
    }

    /// <summary>
    /// Built only from the locks' cached last states, without querying the devices. Dictionary.Add
    /// throws if two storages share an Id.
    /// </summary>
    public async Task<Dictionary<Guid, LockStateDto>> GetStoragesLocksState()
    {
        await InitIfNecessary();

        var result = new Dictionary<Guid, LockStateDto>();

        foreach (var storage in _storages.Where(s => s.LockDeviceHardwareId != null))
        {
            var lockDevice = GetLock(storage);
            result.Add(storage.Id, new LockStateDto
            {
                DoorClosed = lockDevice.IsDoorClosedReadLastState(storage.LockPort),
                LockLocked = lockDevice.IsLockedWriteLastState(storage.LockPort)
            });
        }

        return result;
    }

    async Task InitIfNecessary()
    {
        await _semaphoreInit.WaitAsync();
        try
        {
            if(_initialized == false)
            {
                // Concurrent callers wait on the semaphore until the load completes. A failed load
                // leaves the flag unset so the next call retries.
                await LoadConfiguration(CancellationToken.None);
                _initialized = true;
                _cancellationTokenSource = new CancellationTokenSource();
                // Task.Run around an async void returns once the loop reaches its first await, so
                // this does not wait for the loop. The loop ends only when this token source is
                // cancelled.
                await Task.Run(() => CheckOpenLocksThread(_cancellationTokenSource.Token));
            }
        }
        finally
        {
            _semaphoreInit.Release();
        }
    }

    async Task<Storage[]> GetStorages(Guid[] storagesIds)
    {
        await InitIfNecessary();

        // The result follows the order of _storages, not the order of the requested ids.
        Storage[] storages = _storages.Where(x => storagesIds.Contains(x.Id)).ToArray();
        if(storages.Length != storagesIds.Length)
            throw new DeviceOperationException(new DeviceOperationResult(false, "Storages not found"));

        return storages;
    }

    ILock GetLock(Storage storage)
    {
        // Throws DeviceOperationException for a storage without a lock device.
        return GetLocks(new[] { storage }).First();
    }

    ILock[] GetLocks(Storage[] storages)
    {
        return storages.Select(s =>
        {
            if(s.LockDeviceHardwareId == null)
                throw new DeviceOperationException(new DeviceOperationResult(false, "LockDeviceHardwareId not defined"));

            return _deviceManager.GetLock(s.LockDeviceHardwareId.Value);
        }).ToArray();
    }
    
    /// <summary>
    /// Picks the lock by device id from a prefetched array. First throws InvalidOperationException
    /// if no lock matches; Debug.Assert runs only in debug builds.
    /// </summary>
    ILock GetLock(ILock[] locks, Storage storage)
    {
        Debug.Assert(storage.LockDeviceHardwareId != null, "storage.LedDeviceHardwareId != null");
        return locks.First(x => x.Id == storage.LockDeviceHardwareId.Value);
    }

    ILed GetLed(Storage storage)
    {
        // The LED is optional; returning null lets the Turn methods do nothing.
        if(storage.LedDeviceHardwareId == null)
            return null;

        return _deviceManager.GetLed(storage.LedDeviceHardwareId.Value);
    }

    /// <summary>
    /// Each pass rebuilds its list from the current _storages and re-checks every lock that reads
    /// door open or lock unlocked, at roughly 100 ms intervals. When every lock reads closed and
    /// locked, the loop waits on _semaphoreCheckLocks instead.
    /// </summary>
    async void CheckOpenLocksThread(CancellationToken cancellationToken)
    {
        while (true)
        {
            if (cancellationToken.IsCancellationRequested)
                break;

            Storage[] storagesToCheck = _storages.Where(x => x.LockDeviceHardwareId != null).ToArray();
            var locks = storagesToCheck.Select(x => new { Lock = GetLock(x), x.LockPort }).ToArray();
            // Uses the lock's read-back state here, unlike HandleLedState, which uses the last
            // written state.
            var locksToCheck = locks.Where(l => l.Lock.IsDoorClosedReadLastState(l.LockPort) == false
                                                || l.Lock.IsLockedReadLastState(l.LockPort) == false).ToArray();

            try
            {
                if(locksToCheck.Any() == false)
                {
                    await _semaphoreCheckLocks.WaitAsync(cancellationToken);
                    continue;
                }

                foreach(var l in locksToCheck)
                    await l.Lock.CheckLock(l.LockPort);

                await Task.Delay(100, cancellationToken);
            }
            catch(TaskCanceledException)
            {
                // Task.Delay cancellation ends the loop.
                break;
            }
            catch(Exception e)
            {
                _logger.Error(e, "Checking open locks failed");
                // After a failed pass, the loop waits 100 ms and retries with a freshly built
                // list.
                await Task.Delay(100);
            }
        }
    }

    /// <summary>
    /// Waits the timeout, then locks the storage and updates its LEDs. Cancelling returns without
    /// locking, and the Lock result is not inspected.
    /// </summary>
    async void AutoLockThread(Storage storage, int timeOut, CancellationToken cancellationToken)
    {
        try
        {
            await Task.Delay(timeOut, cancellationToken);
        }
        catch(TaskCanceledException)
        {
            return;
        }

        var @lock = GetLock(storage);
        await @lock.Lock(storage.LockPort);
        await HandleLedState(storage);
    }

    /// <summary>
    /// External LED: green while the lock was last written unlocked, off when locked with the door
    /// closed, red when locked with the door open. Internal LED: white while the door reads open,
    /// off when it reads closed.
    /// </summary>
    async Task HandleLedState(Storage storage)
    {
        var @lock = GetLock(storage);

        bool isLockedWriteLastState = @lock.IsLockedWriteLastState(storage.LockPort);
        bool isDoorClosedReadLastState = @lock.IsDoorClosedReadLastState(storage.LockPort);
        if(isLockedWriteLastState == false)
            await TurnLedGreen(storage);

        if(isLockedWriteLastState && isDoorClosedReadLastState)
            await TurnExternalLedOff(storage);
        else if(isLockedWriteLastState)
            await TurnLedRed(storage);

        if(isDoorClosedReadLastState)
            await TurnInternalLedOff(storage);
        else
            await TurnInternalLedOn(storage);
    }

    /// <summary>
    /// Each Turn method sends a command only when the cached LED state differs, which avoids
    /// redundant device writes. Full-intensity green is built explicitly because Color.Green is
    /// (0,128,0).
    /// </summary>
    async Task TurnLedGreen(Storage storage)
    {
        var led = GetLed(storage);
        var color = Color.FromArgb(0, 255, 0);
        if(led != null 
           && (led.IsOnLastState(storage.ExternalLedPort) == false || led.LastColor(storage.ExternalLedPort) != color))
        {
            await led.On(storage.ExternalLedPort, color, false);
        }
    }

    async Task TurnLedRed(Storage storage)
    {
        var led = GetLed(storage);
        if(led != null 
           && (led.IsOnLastState(storage.ExternalLedPort) == false || led.LastColor(storage.ExternalLedPort) != Color.Red))
        {
            await led.On(storage.ExternalLedPort, Color.Red, false);
        }
    }

    async Task TurnExternalLedOff(Storage storage)
    {
        var led = GetLed(storage);
        if(led != null && led.IsOnLastState(storage.ExternalLedPort))
        {
            await led.Off(storage.ExternalLedPort);
        }
    }

    async Task TurnInternalLedOn(Storage storage)
    {
        var led = GetLed(storage);
        if(led != null
           && (led.IsOnLastState(storage.InternalLedPort) == false || led.LastColor(storage.InternalLedPort) != Color.White))
        {
            await led.On(storage.InternalLedPort, Color.White, false);
        }
    }

    async Task TurnInternalLedOff(Storage storage)
    {
        var led = GetLed(storage);
        if(led != null && led.IsOnLastState(storage.InternalLedPort))
        {
            await led.Off(storage.InternalLedPort);
        }
    }
}

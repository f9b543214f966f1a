/*
 * Base class for multi-port locks. It keeps three per-port arrays: the commanded lock state, the
 * sensed lock state, and the sensed door state. Subclasses report readings through SetReadLocked
 * and SetReadDoorClosed, which raise an event only when a value actually changes. Lock and UnLock
 * record the commanded state, and subclasses override them to drive hardware. When UnlockPin is
 * set, Initialize subscribes to DTMF messages, and a matching code calls the timed UnLock for the
 * configured port and time. ProcessCommand handles the JSON unlock command the same way.
 * Initialize must run before any port call.
 */
using RALDATIA.Devices.Shared.Interfaces;
using PubSub;
using NLog;
using System.Text.Json;
using RALDATIA.Devices.Common.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Messages;

#pragma warning disable CS4014

namespace RALDATIA.Devices.Common.Devices;

public abstract class LockDevice<T> : DeviceBase<T>, ILock where T : LockOptions, new()
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Commanded state per port; the index is the port number minus one.
    /// </summary>
    private bool[] _locksWriteLocked;
    /// <summary>
    /// Lock and door arrays hold states reported by the hardware; they are changed only through the
    /// Set methods below.
    /// </summary>
    private bool[] _locksReadLocked;
    private bool[] _doorsReadClosed;
    private readonly ISubscriber _subscriber;

    protected abstract int PortsCount { get; }

    protected LockDevice(ISubscriber subscriber)
    {
        _subscriber = subscriber;
    }

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.Lock;

    public event LockReadStateChangedDelegate LockReadStateChanged;
    public event DoorReadStateChangedDelegate DoorReadStateChanged;
    public abstract Task<DeviceOperationResult> CheckLock(int number);

    public override async Task<DeviceOperationResult> Initialize()
    {
        _locksWriteLocked = new bool[PortsCount];
        _locksReadLocked = new bool[PortsCount];
        _doorsReadClosed = new bool[PortsCount];

        // DTMF unlocking is enabled only when a PIN is configured.
        if (!string.IsNullOrEmpty(Options.UnlockPin))
        {
            _subscriber.Subscribe<DtmfReceived>(this, DtmfReceived);
        }

        return await base.Initialize();
    }

    public override Task<DeviceOperationResult> Release()
    {
        _subscriber.Unsubscribe<DtmfReceived>(this);

        return base.Release();
    }

    public bool IsLockedReadLastState(int number)
    {
        return CheckPortNumber(number) && _locksReadLocked[number - 1];
    }

    public bool IsLockedWriteLastState(int number)
    {
        return CheckPortNumber(number) && _locksWriteLocked[number - 1];
    }

    public bool IsDoorClosedReadLastState(int number)
    {
        return CheckPortNumber(number) && _doorsReadClosed[number - 1];
    }

    private void SetWriteLocked(int number, bool value)
    {
        if (CheckPortNumber(number))
        {
            _locksWriteLocked[number - 1] = value;
        }
    }

    /// <summary>
    /// Writing the same value again, or passing an invalid port, raises no event.
    /// </summary>
    public void SetReadLocked(int number, bool value)
    {
        if (CheckPortNumber(number) && _locksReadLocked[number - 1] != value)
        {
            _locksReadLocked[number - 1] = value;
            FireLockStateChanged(number);
        }
    }

    public void SetReadDoorClosed(int number, bool value)
    {
        if (CheckPortNumber(number) && _doorsReadClosed[number - 1] != value)
        {
            _doorsReadClosed[number - 1] = value;
            FireDoorStateChanged(number);
        }
    }

    private void FireLockStateChanged(int portNumber)
    {
        // The event carries the value just stored.
        LockReadStateChanged?.Invoke(this, portNumber, IsLockedReadLastState(portNumber));
    }

    private void FireDoorStateChanged(int portNumber)
    {
        DoorReadStateChanged?.Invoke(this, portNumber, IsDoorClosedReadLastState(portNumber));
    }

    /// <summary>
    /// The range comes from the array length set in Initialize. Example: with 4 ports, 0 and 5 are
    /// logged and rejected.
    /// </summary>
    protected bool CheckPortNumber(int number)
    {
        if (number < 1 || number > _locksReadLocked.Length)
        {
            _logger.Error($"Error lock port number: {number}, must be {1} - {_locksReadLocked.Length}");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The parameterless overloads act on port 1.
    /// </summary>
    public Task<DeviceOperationResult> Lock()
    {
        return Lock(1);
    }

    public Task<DeviceOperationResult> UnLock()
    {
        return UnLock(1);
    }

    public virtual Task<DeviceOperationResult> Lock(int number)
    {
        SetWriteLocked(number, true);
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public virtual Task<DeviceOperationResult> UnLock(int number)
    {
        SetWriteLocked(number, false);
        return Task.FromResult(new DeviceOperationResult(true));
    }

    /// <summary>
    /// Timed unlock is unsupported unless overridden. Both the DTMF path and the command path call
    /// this overload, so they fail by default.
    /// </summary>
    public virtual Task<DeviceOperationResult> UnLock(int number, int autoLockTime)
    {
        return Task.FromResult(new DeviceOperationResult(false, "Not supported"));
    }

    /// <summary>
    /// async void handler. The PIN must equal the code's string form exactly, and the unlock result
    /// is ignored.
    /// </summary>
    private async void DtmfReceived(DtmfReceived message)
    {
        _logger.Trace($"Dtmf received: {message.Code}");

        if (Options.UnlockPin == message.Code.ToString())
        {
            _logger.Trace("Unlock by dtmf");
            await UnLock(Options.UnlockByPinPort, Options.UnlockByPinTime);
        }
    }

    /// <summary>
    /// async void override. Deserialisation and unlock exceptions are caught and logged, while a
    /// failed result is ignored.
    /// </summary>
    public override async void ProcessCommand(string command, string data)
    {
        if (command.ToLower() == CommandUnlockDto.CommandName)
        {
            try
            {
                var commandData = JsonSerializer.Deserialize<CommandUnlockDto>(data);
                await UnLock(commandData.Number, commandData.AutoLockTime);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Unlock command failed: {data}");
            }
        }
    }
}

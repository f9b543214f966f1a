/*
 * Drives a serial-port lock controller with up to 14 ports. It sends text commands ending in a
 * carriage return and parses the text the controller sends back. WriteCommand serialises every
 * write on one semaphore. When a reply is wanted, it waits up to 2000 ms for HandleReceivedData to
 * complete a shared TaskCompletionSource. HandleReceivedData also updates per-port lock and door
 * state through the base class, reading each reply according to the mode the controller last
 * reported. Periodic checks poll one port per call in rotation, and skip polling while data
 * arrived within the last five seconds.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using PubSub;

namespace RALDATIA.Locks.EAA06;

public class EAA06: LockDevice<Options> {
    private const int ControllerPortsCount = 14;
    private const int OperationTimeOut = 2000;

    private const string OpenWord = "open";
    private const string CloseWord = "close";
    private const string StatusWord = "status";
    private const string ChangeModeWord = "changemode";
    private const string ModeWord = "Mode";
    private const string OpenedWord = "opened";
    private const string ClosedWord = "closed";

    private const StopBits SerialPortStopBits = StopBits.One;
    private const int SerialPortDataBits = 8;
    private const Parity SerialPortParity = Parity.None;
    private const int SerialPortBaudRate = 38400;

    /// <summary>
    /// Kept between calls so that consecutive checks move through the ports instead of always
    /// polling the same one.
    /// </summary>
    private int _checkPortNumber = 1;
    public override string ManufacturerName => "Southco";
    public override string ModelName => "EA-A06";
    protected override int PortsCount => ControllerPortsCount;

    private readonly ComPortReader _comPortReader = new();
    /// <summary>
    /// Pending reply signal; it is set to null again after each waiting write completes or times
    /// out.
    /// </summary>
    private TaskCompletionSource<bool> _taskCompletionSource;
    /// <summary>
    /// Starts at construction time, so CheckInt can report success without polling during the first
    /// five seconds once the port is open.
    /// </summary>
    private DateTime _lastDataReceived = DateTime.Now;
    /// <summary>
    /// True when the controller last answered with mode 1; it changes how opened and closed replies
    /// map to lock or door state.
    /// </summary>
    private bool _mode1;
    /// <summary>
    /// Whether the last CheckLock succeeded; it allows three attempts on the next check instead of
    /// one.
    /// </summary>
    private bool _prevCheckWasOk;

    public EAA06(ISubscriber subscriber) : base(subscriber) {
        _comPortReader.ReadHandler = HandleReceivedData;
    }

    /*********** Открытие устройства **************/
    protected override async Task<DeviceOperationResult> InitializeImplementation() {
        _comPortReader.PortName = Options.PortName;
        _comPortReader.PortCaptionMask = Options.PortCaptionMask;
        _comPortReader.BaudRate = SerialPortBaudRate;
        _comPortReader.StopBits = SerialPortStopBits;
        _comPortReader.DataBits = SerialPortDataBits;
        _comPortReader.Parity = SerialPortParity;
        var openSerialPortRes = await _comPortReader.Initialize();
        if (!openSerialPortRes.IsSuccessful) {
            return openSerialPortRes;
        }

        return await base.InitializeImplementation();
    }

    /// <summary>
    /// Example: "closed3" with _mode1 false marks port 3 locked and its door closed, while with
    /// _mode1 true it only marks port 3 unlocked. Any recognised prefix releases the pending wait,
    /// even when the number after it fails to parse.
    /// </summary>
    private void HandleReceivedData(string receivedData) {
        // Any received data, even empty or unrecognised, counts as activity for CheckInt's
        // five-second window.
        _lastDataReceived = DateTime.Now;
        if (receivedData.Length > 0) {
            var isCommandResponse = false;
            if (receivedData.StartsWith(OpenedWord)) {
                isCommandResponse = true;
                var readNumString = receivedData.Remove(0, OpenedWord.Length);
                if (int.TryParse(readNumString, out var portNumber)) {
                    if (_mode1) {
                        SetReadLocked(portNumber, true);
                    } else {
                        SetReadDoorClosed(portNumber, false);
                    }
                }
            } else if (receivedData.StartsWith(ClosedWord)) {
                isCommandResponse = true;
                var readNumString = receivedData.Remove(0, ClosedWord.Length);
                if (int.TryParse(readNumString, out var portNumber)) {
                    if (_mode1) {
                        SetReadLocked(portNumber, false);
                    } else {
                        SetReadLocked(portNumber, true);
                        SetReadDoorClosed(portNumber, true);
                    }
                }
            } else if (receivedData.StartsWith(ModeWord)) {
                isCommandResponse = true;
                var readNumString = receivedData.Remove(0, ModeWord.Length);
                if (int.TryParse(readNumString, out var mode)) {
                    _mode1 = mode == 1;
                }
            }

            if (isCommandResponse) {
                // The guard avoids calling SetResult on a source that is already completed, which
                // would throw.
                if (_taskCompletionSource is { Task.IsCompleted: false }) {
                    _taskCompletionSource.SetResult(true);
                }
            }
        }
    }

/************** Проверка ***********/
    protected override async Task<DeviceOperationResult> CheckInt() {
        var isInitialized = _comPortReader.IsPortOpened();
        if (!isInitialized.IsSuccessful) {
            return isInitialized;
        }

        // Recent traffic is taken as a sign the controller is responding, so no command is sent.
        if ((DateTime.Now - _lastDataReceived).TotalSeconds < 5) {
            return new DeviceOperationResult(true);
        }

        // Polling takes one port per call in turn, from 1 up to 14 and back to 1.
        var res = await CheckLock(_checkPortNumber);
        _checkPortNumber++;
        if (_checkPortNumber > PortsCount) {
            _checkPortNumber = 1;
        }
        return res;
    }

    public override async Task<DeviceOperationResult> CheckLock(int portNumber) {
        var res = new DeviceOperationResult(false);
        var attempt = 0;
        // Example: after a failed check only one attempt is made; after a successful one, up to
        // three are made until one succeeds.
        while (!res.IsSuccessful && attempt < (_prevCheckWasOk ? 3 : 1)) {
            res = await CheckLockImplementation(portNumber);
            attempt++;
        }

        _prevCheckWasOk = res.IsSuccessful;
        return res;
    }

    /// <summary>
    /// _commandLock serialises single writes, while _taskLock keeps whole check sequences from
    /// interleaving; each command inside a sequence still takes _commandLock.
    /// </summary>
    private readonly SemaphoreSlim _commandLock = new(1);
    private readonly SemaphoreSlim _taskLock = new(1);
    private async Task<DeviceOperationResult> CheckLockImplementation(int portNumber) {
        var isInitialized = _comPortReader.IsPortOpened();
        if (!isInitialized.IsSuccessful) {
            return isInitialized;
        }

        // The status query is repeated after a changemode command, and the sequence stops at the
        // first failed step.
        return await AsyncLock.Lock(_taskLock, async () => {
            var res = await WriteCommand(StatusWord, portNumber, true);
            if (res.IsSuccessful) {
                res = await WriteCommand(ChangeModeWord, -1, true);
            }

            if (res.IsSuccessful) {
                res = await WriteCommand(StatusWord, portNumber, true);
            }
            
            return res;
        });
    }

/************* Освобождение устройства *************/
    public override async Task<DeviceOperationResult> Release() {
        if (State == DeviceState.FINALIZED) {
            return new DeviceOperationResult(true, "Already finalized.");
        }

        _comPortReader?.Close();

        return await base.Release();
    }

/************ Блокировка замка *************/
    public override async Task<DeviceOperationResult> Lock(int number) {
        if (State != DeviceState.INITIALIZED) {
            return new DeviceOperationResult(false, "Not initialized");
        }

        // The close command does not wait for a reply; the base Lock runs only after the write
        // succeeds.
        var res = await WriteCommand(CloseWord, number, false);
        if (!res.IsSuccessful) {
            return res;
        }

        return await base.Lock(number);
    }

/************ Разблокировка замка *************/
    public override async Task<DeviceOperationResult> UnLock(int number) {
        if (State != DeviceState.INITIALIZED) {
            return new DeviceOperationResult(false, "Not initialized");
        }

        var res = await WriteCommand(OpenWord, number, false);
        if (!res.IsSuccessful) {
            return res;
        }

        return await base.UnLock(number);
    }

    private async Task<DeviceOperationResult> WriteCommand(string command, int number, bool waitResponse) {
        
        return await AsyncLock.Lock(_commandLock, async () => {
            // A negative number means the command takes no port argument, as with changemode, and
            // validation is skipped.
            if (number >= 0 && !CheckPortNumber(number)) {
                return new DeviceOperationResult(false, "Invalid port number.");
            }

            if (waitResponse) {
                // An earlier pending wait is completed with false before a new source replaces it.
                _taskCompletionSource?.SetResult(false);
                _taskCompletionSource = new TaskCompletionSource<bool>();
            }

            var res = _comPortReader.Write(CompleteCommand(command, number));
            // The 100 ms pause happens even when the write failed.
            await Task.Delay(100);

            if (!res.IsSuccessful) {
                return res;
            }

            if (waitResponse) {
                // Only the order of completion is checked: the reply signal against a 2000 ms
                // timer. The bool carried by the reply is ignored.
                if (await Task.WhenAny(_taskCompletionSource.Task, Task.Delay(OperationTimeOut)) !=
                    _taskCompletionSource.Task) {
                    _taskCompletionSource = null;
                    return new DeviceOperationResult(false, "Receive confirmation timeout.");
                }

                _taskCompletionSource = null;
            }

            return new DeviceOperationResult(true);
        });
    }

    /// <summary>
    /// Example: ("status", 5) gives "status5\r"; ("changemode", -1) gives "changemode\r".
    /// </summary>
    private string CompleteCommand(string command, int number) => command + (number >= 0 ? number.ToString() : "") + "\r";
}

/// <summary>
/// Adds to the lock options the serial port name and caption mask, read as XML attributes and
/// handed to the port reader during initialization.
/// </summary>
public class Options: LockOptions {
    [XmlAttribute]
    public string PortName { get; set; }
    
    [XmlAttribute]
    public string PortCaptionMask { get; set; }
}

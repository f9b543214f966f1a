/*
 * Drives an infrared proximity sensor over a serial port. Initialization opens the port, checks
 * that the hardware id reply matches the id in SharpIRType, then sends a model-specific
 * configuration command. Each received line goes to HandleReceivedData, which completes the
 * pending command wait in _taskCompletionSource, logs a start notification, or parses an integer
 * reading into presence. Every line also refreshes _lastDataReceived, and CheckInt fails after 5
 * seconds of silence. SendCommand keeps one reply wait at a time, so a new command ends the
 * previous wait.
 */
using System;
using System.Threading.Tasks;

using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;

using NLog;

namespace RALDATIA.ProximitySensors.SharpIR;

public class SharpIR : ProximitySensor<Options>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private const string SetSensorVersionCommand = "SetSensorVersion";
    private const string GetHardwareIdCommand = "GetHardwareId";
    private const string StartedNotification = "Started";

    private const int SerialPortBaudRate = 9600;

    /// <summary>
    /// Milliseconds SendCommand waits for a matching reply before it fails.
    /// </summary>
    private const int OperationTimeOut = 2000;

    private readonly ComPortReader _comPortReader;

    /// <summary>
    /// Refreshed on every received line; CheckInt measures silence from it.
    /// </summary>
    private DateTime _lastDataReceived;
    /// <summary>
    /// The reply wait for the command in flight, or null when none is pending. SendCommand creates
    /// and clears it, and HandleReceivedData completes it.
    /// </summary>
    private TaskCompletionSource<string> _taskCompletionSource;

    public override string ManufacturerName => "GalraNo";

    public override string ModelName { get; } = "SharpIR";

    public SharpIR()
    {
        // Check verifies the device through CheckHardwareIdWithDelay, and ReadHandler receives
        // each incoming line.
        _comPortReader = new ComPortReader
        {
            Check = CheckHardwareIdWithDelay,
            ReadHandler = HandleReceivedData
        };
    }

    /// <summary>
    /// The port must be open before any command. The id check comes before configuration, so a
    /// device with an unexpected id is never sent the version command. The first failing step's
    /// result is returned unchanged.
    /// </summary>
    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        _comPortReader.PortName = Options.PortName;
        _comPortReader.PortCaptionMask = Options.PortCaptionMask;
        _comPortReader.BaudRate = SerialPortBaudRate;

        DeviceOperationResult res = await _comPortReader.Initialize();
        if (!res.IsSuccessful)
        {
            return res;
        }

        res = await CheckHardwareId();
        if (!res.IsSuccessful)
        {
            return res;
        }

        res = await SetSensorVersion();
        if (!res.IsSuccessful)
        {
            return res;
        }

        // Starts CheckInt's 5-second silence window at the end of initialization rather than at an
        // earlier time.
        _lastDataReceived = DateTime.Now;

        return await base.InitializeImplementation();
    }

    private void HandleReceivedData(string receivedData)
    {
        _lastDataReceived = DateTime.Now;

        // Command replies begin with the command name. They complete only a wait that is still
        // pending, so a reply that arrives after a timeout is dropped.
        if (receivedData.StartsWith(SetSensorVersionCommand) || receivedData.StartsWith(GetHardwareIdCommand))
        {
            if (_taskCompletionSource != null && !_taskCompletionSource.Task.IsCompleted)
            {
                _taskCompletionSource.SetResult(receivedData);
            }

            return;
        }

        if (receivedData.StartsWith(StartedNotification))
        {
            // Logged as a warning when State is already Up, otherwise as info.
            _logger.Log(State == DeviceState.Up ? LogLevel.Warn : LogLevel.Info, "Device started");
            return;
        }

        if (string.IsNullOrWhiteSpace(receivedData))
        {
            return;
        }

        // Each model has its own threshold. For example, on GP2Y0A21YK a reading of 75 is below
        // 80, so presence is true and 0.75 is passed on.
        if (int.TryParse(receivedData, out int readings))
        {
            bool nearbyPresent;
            switch (Options.SensorType)
            {
                case SensorType.GP2Y0A02YK0F:
                    nearbyPresent = readings < 150;
                    break;
                case SensorType.GP2Y0A21YK:
                    nearbyPresent = readings < 80;
                    break;
                case SensorType.GP2Y0A710K0F:
                    nearbyPresent = readings < 500;
                    break;
                default:
                    // Reached only for GP2YA41SK0F or an undefined enum value, which always gives
                    // false.
                    nearbyPresent = Options.SensorType == SensorType.GP2YA41SK0F && readings < 30;
                    break;
            }
            SetObjectNearbyPresent(nearbyPresent, readings / 100.0);
        }
        else
        {
            _logger.Warn($"Invalid readings: {receivedData}");
        }
    }

    public override Task<DeviceOperationResult<bool>> GetObjectNearbyPresent()
    {
        // Returns the last state set by HandleReceivedData without querying the device. It fails
        // when the device is not Up or the port is not open.
        if (State != DeviceState.Up)
        {
            return Task.FromResult(new DeviceOperationResult<bool>(false, "Device is not initialized"));
        }

        DeviceOperationResult res = _comPortReader.IsPortOpened();
        if (!res.IsSuccessful)
        {
            return Task.FromResult(new DeviceOperationResult<bool>(false, res));
        }
        return Task.FromResult(new DeviceOperationResult<bool>(IsObjectNearbyPresentLastState));
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        DeviceOperationResult res = _comPortReader.IsPortOpened();
        if (!res.IsSuccessful)
        {
            return Task.FromResult(res);
        }

        // ProgramUpdateWaiting also passes this check.
        if (State != DeviceState.Up && State != DeviceState.ProgramUpdateWaiting)
        {
            return Task.FromResult(new DeviceOperationResult(false, "Device is not initialized"));
        }

        if ((DateTime.Now - _lastDataReceived).TotalSeconds > 5)
        {
            return Task.FromResult(new DeviceOperationResult(false, "No data received from the device during 5 seconds"));
        }

        return Task.FromResult(new DeviceOperationResult(true));
    }

    public override async Task<DeviceOperationResult> Release()
    {
        // A finalized device returns success without closing the port a second time.
        if (State == DeviceState.Finalized)
        {
            return new DeviceOperationResult(true, "Already finalized.");
        }

        _comPortReader?.Close();

        return await base.Release();
    }

    private async Task<DeviceOperationResult> SetSensorVersion()
    {
        string data;
        // Chooses the payload for each model. An undefined enum value gets empty data, so
        // SendCommand writes the bare command name.
        switch (Options.SensorType)
        {
            case SensorType.GP2Y0A02YK0F:
                data = "20150";
                break;
            case SensorType.GP2Y0A21YK:
                data = "1080";
                break;
            case SensorType.GP2Y0A710K0F:
                data = "100500";
                break;
            default:
                data = Options.SensorType == SensorType.GP2YA41SK0F ? "430" : "";
                break;
        }

        DeviceOperationResult res = await SendCommand(SetSensorVersionCommand, data);

        return res;
    }

    private async Task<DeviceOperationResult> CheckHardwareIdWithDelay()
    {
        // Waits one second before querying the id. Initialization calls CheckHardwareId directly,
        // without this delay.
        await Task.Delay(1000);
        return await CheckHardwareId();
    }

    private async Task<DeviceOperationResult> CheckHardwareId()
    {
        // The reply carries the id rather than OK. The text after the command name arrives in
        // res.Message and must parse as SharpIRType's Guid.
        DeviceOperationResult res = await SendCommand(GetHardwareIdCommand, null, false);
        if (!res.IsSuccessful)
        {
            return res;
        }

        Guid expectedId = new SharpIRType().Id;
        
        if (!Guid.TryParse(res.Message, out Guid id) || id != expectedId)
        {
            return new DeviceOperationResult(false, $"Wrong hardware id. Expected id '{expectedId}', got '{res.Message}'");
        }

        return new DeviceOperationResult(true);
    }

    private async Task<DeviceOperationResult> SendCommand(string command, string data, bool expectOkResponse = true)
    {
        // Finishes any earlier wait with empty text, so only one reply wait stays live.
        _taskCompletionSource?.SetResult("");
        _taskCompletionSource = new TaskCompletionSource<string>();

        string commandWithSpace = $"{command} ";

        // Data, when present, follows a space; otherwise only the command is sent. For example,
        // GetHardwareId with null data writes "GetHardwareId" plus Environment.NewLine.
        DeviceOperationResult res = _comPortReader.Write($"{(string.IsNullOrEmpty(data) ? command : commandWithSpace + data)}{Environment.NewLine}");
        if (!res.IsSuccessful)
        {
            string message = $"Error write command {command}: {res.Message}";
            SetState(DeviceState.Failed, message);
            _logger.Error(message);
            _taskCompletionSource = null;
            return res;
        }

        // WhenAny returns the delay task when no reply comes within 2000 ms. Clearing the wait
        // makes HandleReceivedData ignore a late reply.
        if (await Task.WhenAny(_taskCompletionSource.Task, Task.Delay(OperationTimeOut)) != _taskCompletionSource.Task)
        {
            _taskCompletionSource = null;
            return new DeviceOperationResult(false, "Receive confirmation timeout.");
        }

        string receivedData = _taskCompletionSource.Task.Result;
        _taskCompletionSource = null;
        // The reply must echo the command plus a space. For example, "GetHardwareId X" leaves "X"
        // after the Substring, while a bare "SetSensorVersion" fails here.
        if (!receivedData.StartsWith(commandWithSpace))
        {
            string message = $"Error send command {command}, wrong response: {receivedData}";
            SetState(DeviceState.Failed, message);
            _logger.Error(message);
            return new DeviceOperationResult(false, message);
        }
        receivedData = receivedData.Substring(commandWithSpace.Length);

        // A non-OK reply sets the Failed state and returns failure.
        if (expectOkResponse && receivedData != "OK")
        {
            string message = $"Error set sensor version, response: {receivedData}";
            SetState(DeviceState.Failed, message);
            _logger.Error(message);
            return new DeviceOperationResult(false, message);
        }

        // The message carries the reply remainder, which CheckHardwareId parses as the id.
        return new DeviceOperationResult(true, receivedData);
    }
}

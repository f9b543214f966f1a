/*
 * Drives a digital input/output board over a serial port with a line-based text protocol. Each
 * command is written as one line, and the next received line that is not a "Started" notice
 * completes the pending wait. InputOutputArduinoType exports the device class by its Guid, and the
 * board must report that same Guid as its hardware id. SendCommand serializes commands under a
 * lock and waits up to two seconds for a reply. HandleReceivedData is called by the ComPortReader
 * and hands each line to the shared TaskCompletionSource, while health checks reuse a cached
 * hardware-id result for three seconds.
 */
using System.ComponentModel.Composition;
using System.Xml.Serialization;
using NLog;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using DeviceState = RALDATIA.Devices.Shared.DeviceState;

namespace RALDATIA.InputOutput.Arduino
{
    [Export(typeof(IDeviceType))]
    public class InputOutputArduinoType : IDeviceType
    {
        /// <summary>
        /// The same Guid is the value CheckHardwareId expects the board to return, so a board
        /// reporting any other id fails every check.
        /// </summary>
        public Guid Id => new Guid("F3253C08-9FC7-4384-8C53-AA9FC95BBA3C");

        public Type Type => typeof(InputOutputArduino);
    }

    public class InputOutputArduino : RALDATIA.Devices.Common.Devices.InputOutput<Options>
    {
        private const string SetOutputCommand = "SetOutput";
        private const string SetOutputTimerCommand = "SetOutputTimer";
        private const string GetHardwareIdCommand = "GetHardwareId";
        private const string GetHardwareIdCommandResponse = "HardwareId"; // Not "includes" because can be different commands with sme prefix
        private const string OkResponse = "OK"; // Not "includes" because can be different commands with sme prefix
        private const string StartedNotification = "Started"; // Not "includes" because can be different commands with sme prefix
        /// <summary>
        /// Milliseconds, passed to Task.Delay as the reply deadline in SendCommand.
        /// </summary>
        private const int OperationTimeOut = 2000;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly ComPortReader _comPortReader;
        /// <summary>
        /// Only one command may wait for a reply at a time, because a single _taskCompletionSource
        /// is shared by all commands.
        /// </summary>
        private readonly SemaphoreSlim _writeLock = AsyncLock.CreateLockObject();
        /// <summary>
        /// Set only while a command awaits its reply; HandleReceivedData completes it from the
        /// reader's side.
        /// </summary>
        private TaskCompletionSource<string>? _taskCompletionSource;

        public InputOutputArduino()
        {
            // The reader calls Check with the delayed hardware-id query and passes each received
            // line to ReadHandler.
            _comPortReader = new ComPortReader
            {
                Check = CheckHardwareIdWithDelay,
                ReadHandler = HandleReceivedData
            };
        }

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            _comPortReader.PortName = Options.PortName;
            _comPortReader.PortCaptionMask = Options.PortCaptionMask;
            _comPortReader.BaudRate = SerialPortBaudRate;
            // A port failure is returned as is, and base initialization is then skipped.
            var res = await _comPortReader.Initialize();
            if (!res.IsSuccessful)
            {
                return res;
            }
            return await base.InitializeImplementation();
        }

        private void HandleReceivedData(string receivedData)
        {
            // A "Started" line never completes a pending command; it is logged at Warn if the
            // device is already Initialized, otherwise at Info.
            if (receivedData.StartsWith(StartedNotification))
            {
                _logger.Log(State == DeviceState.Initialized ? LogLevel.Warn : LogLevel.Info, "Device started");
            }
            else
            {
                // The pattern requires a non-null, not yet completed source, so lines arriving
                // while no command is waiting are dropped.
                if (_taskCompletionSource?.Task is { IsCompleted: false })
                {
                    _taskCompletionSource.SetResult(receivedData);
                }
            }
        }

        /// <summary>
        /// Both fields start as "checked now, successful", so a CheckInt within three seconds of
        /// construction returns success without querying the board.
        /// </summary>
        private DateTime _lastCheck = DateTime.Now;
        private DeviceOperationResult _lastCheckResult = new(true);

        protected override async Task<DeviceOperationResult> CheckInt()
        {
            var isInitialized = _comPortReader.IsPortOpened();
            if (!isInitialized.IsSuccessful)
            {
                return isInitialized;
            }
            // WarningConfiguration is accepted as well as Initialized.
            if (State != DeviceState.Initialized && State != DeviceState.WarningConfiguration)
            {
                return new DeviceOperationResult(false, "Device is not initialized");
            }
            var res = await CheckHardwareIdWithCache();
            if (!res.IsSuccessful)
            {
                return res;
            }
            return new DeviceOperationResult(true);
        }

        public override async Task<DeviceOperationResult> Release()
        {
            // A repeated Release reports success without closing the port again.
            if (State == DeviceState.Finalized)
            {
                return new DeviceOperationResult(true, "Already finalized.");
            }
            _comPortReader?.Close();
            return await base.Release();
        }

        private async Task<DeviceOperationResult> CheckHardwareIdWithDelay()
        {
            // Waits one second before querying the board for its hardware id.
            await Task.Delay(1000);
            return await CheckHardwareIdForCache();
        }

        private async Task<DeviceOperationResult> CheckHardwareIdForCache()
        {
            _lastCheckResult = await CheckHardwareId();
            _lastCheck = DateTime.Now;
            return _lastCheckResult;
        }

        private async Task<DeviceOperationResult> CheckHardwareId()
        {
            var res = await SendCommand(GetHardwareIdCommand, null, GetHardwareIdCommandResponse);
            if (!res.IsSuccessful)
            {
                return res;
            }
            var expectedId = new InputOutputArduinoType().Id;
            // Message holds the reply with its "HardwareId " prefix already stripped by
            // SendCommand.
            if (!Guid.TryParse(res.Message, out var id) || id != expectedId)
            {
                return new DeviceOperationResult(false, $"Wrong hardware id. Expected id '{expectedId}', got '{res.Message}'");
            }
            return new DeviceOperationResult(true);
        }

        private async Task<DeviceOperationResult> CheckHardwareIdWithCache()
        {
            // For example, a check 2.5 s ago returns the cached result, while one 3.2 s ago
            // queries the board again and stores the new result.
            if ((DateTime.Now - _lastCheck).TotalSeconds > 3)
            {
                await CheckHardwareIdForCache();
            }
            return _lastCheckResult;
        }

        private async Task<DeviceOperationResult> SendCommand(string command, string? data, string expectedResponse)
        {
            return await _writeLock.Lock(async () =>
            {
                // Completes any leftover pending source with an empty string before a new one
                // replaces it.
                _taskCompletionSource?.SetResult("");
                _taskCompletionSource = new TaskCompletionSource<string>();
                const string delimiter = " ";
                var commandWithSpace = command + delimiter;
                // For example, "SetOutput" with data "2 1" is sent as "SetOutput 2 1" plus a
                // newline; with null data only the bare command is sent.
                var res = _comPortReader.Write((string.IsNullOrEmpty(data) ? command : commandWithSpace + data) + Environment.NewLine);
                if (!res.IsSuccessful)
                {
                    var message = $"Error write command {command}: {res.Message}";
                    SetState(DeviceState.Critical, message);
                    _logger.Error(message);
                    _taskCompletionSource = null;
                    return res;
                }
                // WhenAny returns the delay task if no line arrives within 2000 ms; clearing the
                // source then makes any late reply get dropped.
                if (await Task.WhenAny(_taskCompletionSource.Task, Task.Delay(OperationTimeOut)) != _taskCompletionSource.Task)
                {
                    _taskCompletionSource = null;
                    return new DeviceOperationResult(false, "Receive confirmation timeout.");
                }
                // The task is already completed here, so Result does not block.
                var receivedData = _taskCompletionSource.Task.Result;
                _taskCompletionSource = null;
                var expectedResponseWithSpace = expectedResponse + delimiter;
                // A reply that does not start with the expected prefix puts the device into the
                // Critical state.
                if (!receivedData.StartsWith(expectedResponse))
                {
                    var message = $"Error send command {command}, wrong response: {receivedData}";
                    SetState(DeviceState.Critical, message);
                    _logger.Error(message);
                    return new DeviceOperationResult(false, message);
                }
                // Strips the prefix and one space: "HardwareId X" yields "X", while "OK" (2
                // characters, not longer than 3) yields "".
                receivedData = receivedData.Length > expectedResponseWithSpace.Length ? receivedData.Substring(expectedResponseWithSpace.Length) : "";
                return new DeviceOperationResult(true, receivedData);
            });
        }

        public override async Task<DeviceOperationResult> Output(byte channel, bool on)
        {
            var onString = on ? "1" : "0";
            // The command addresses the output as "<channel> <state>", e.g. "SetOutput 2 1".
            return await SendCommand(SetOutputCommand, channel + " " + onString, OkResponse);
        }

        public override async Task<DeviceOperationResult> OutputWithAutoReset(byte channel, bool on, long resetTime)
        {
            var onString = on ? "1" : "0";
            // For example, channel 2, on, resetTime 500 is sent as "SetOutputTimer 2 1 500".
            return await SendCommand(SetOutputTimerCommand, $"{channel} {onString} {resetTime}", OkResponse);
        }

        private const int SerialPortBaudRate = 9600;

        public override string ManufacturerName => "GalraNo";

        public override string ModelName => "Arduino";

        public override bool IsOutputWithAutoResetSupported => true;
    }

    /// <summary>
    /// Read from XML attributes; both values are copied to the port reader in
    /// InitializeImplementation.
    /// </summary>
    public class Options
    {
        [XmlAttribute]
        public string? PortName { get; set; }

        [XmlAttribute]
        public string? PortCaptionMask { get; set; }
    }
}

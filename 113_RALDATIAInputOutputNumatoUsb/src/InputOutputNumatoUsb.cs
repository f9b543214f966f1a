/*
 * Drives a relay board over a serial port by writing text commands and checking the echoed
 * replies. InitializeImplementation configures and opens the ComPortReader. The reader splits
 * incoming text at ">" and passes each chunk to HandleReceivedData, which completes the reply slot
 * that SendCommand is awaiting. SendCommand runs one command at a time under a semaphore, waits up
 * to two seconds for a reply, requires the reply to start with the echoed command and returns the
 * rest. Health checks send "ver", and the result is cached for three seconds; the reader is also
 * given GetVersionForCache as its own check, which refreshes that cache.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.InputOutput.Numato.Usb
{
    public class InputOutputNumatoUsb : Devices.Common.Devices.InputOutput<Options>
    {
        private const string SetOutputCommand = "relay";
        private const string GetVersionCommand = "ver";

        /// <summary>
        /// Milliseconds that SendCommand waits for a reply before it returns a timeout result.
        /// </summary>
        private const int OperationTimeOut = 2000;

        private readonly ComPortReader _comPortReader;

        public override string ManufacturerName => "Numato";

        public override string ModelName => "Usb";

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly SemaphoreSlim _writeLock = AsyncLock.CreateLockObject();

        /// <summary>
        /// Reply slot shared by SendCommand and HandleReceivedData. It is null while no command is
        /// waiting, and SendCommand sets and clears it only while holding _writeLock.
        /// </summary>
        private TaskCompletionSource<string> _taskReadCompletionSource;

        public InputOutputNumatoUsb()
        {
            _comPortReader = new ComPortReader
            {
                BarcodeSplitters = [">"],
                Check = GetVersionForCache,
                ReadHandler = HandleReceivedData
            };
        }

        const int SerialPortBaudRate = 9600;

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            _comPortReader.PortName = Options.PortName;
            _comPortReader.PortCaptionMask = Options.PortCaptionMask;
            _comPortReader.BaudRate = SerialPortBaudRate;
            // If the port fails to open, base initialization is skipped and the reader's failure
            // result is returned as it is.
            DeviceOperationResult res = await _comPortReader.Initialize();
            if (!res.IsSuccessful)
            {
                return res;
            }
            return await base.InitializeImplementation();
        }

        private void HandleReceivedData(string receivedData)
        {
            // Data that arrives when no command is waiting, or after the slot has already
            // completed, is dropped.
            if (_taskReadCompletionSource?.Task is { IsCompleted: false })
                _taskReadCompletionSource.SetResult(receivedData);
        }

        protected override async Task<DeviceOperationResult> CheckInt()
        {
            DeviceOperationResult isInitialized = _comPortReader.IsPortOpened();
            if (!isInitialized.IsSuccessful)
            {
                return isInitialized;
            }
            if (State != DeviceState.Initialized && State != DeviceState.Checked)
            {
                return new DeviceOperationResult(false, "Device is not initialized");
            }
            // This may return the cached result, so checks less than three seconds apart do not
            // touch the port.
            DeviceOperationResult res = await GetVersionWithCache();
            if (!res.IsSuccessful)
            {
                return res;
            }
            return new DeviceOperationResult();
        }

        public override async Task<DeviceOperationResult> Release()
        {
            if (State == DeviceState.Finalized)
                return new DeviceOperationResult(true, "Already finalized.");

            _comPortReader?.Close();
            return await base.Release();
        }

        /// <summary>
        /// Starts at construction time, so a check within three seconds of construction returns the
        /// default-constructed result without querying the device.
        /// </summary>
        private DateTime _lastCheck = DateTime.Now;
        private DeviceOperationResult _lastCheckResult = new DeviceOperationResult();

        private async Task<DeviceOperationResult> GetVersionForCache()
        {
            _lastCheckResult = await GetVersion();
            _lastCheck = DateTime.Now;
            return _lastCheckResult;
        }

        private async Task<DeviceOperationResult> GetVersionWithCache()
        {
            // Example: after a query at 12:00:00, a check at 12:00:02 returns the cached result,
            // while a check at 12:00:04 (more than 3 seconds later) queries again.
            if ((DateTime.Now - _lastCheck).TotalSeconds > 3)
            {
                await GetVersionForCache();
            }
            return _lastCheckResult;
        }

        private async Task<DeviceOperationResult> GetVersion()
        {
            DeviceOperationResult res = await SendCommand(GetVersionCommand, null);
            if (!res.IsSuccessful)
            {
                return res;
            }
             // The version text is only logged; the returned result does not carry it.
             _logger.Info("ver: " + res.Message);
            return new DeviceOperationResult();
        }

        private async Task<DeviceOperationResult> SendCommand(string command, string data)
        {
            return await AsyncLock.Lock(_writeLock, async () =>
            {

                // Any leftover slot is completed with an empty string before a new one replaces
                // it.
                _taskReadCompletionSource?.SetResult("");
                _taskReadCompletionSource = new TaskCompletionSource<string>();
                string fullCommand = string.IsNullOrEmpty(data) ? command : $"{command} {data}";
                DeviceOperationResult res = _comPortReader.Write(fullCommand + "\r");
                if (!res.IsSuccessful)
                {
                    string message = $"Error write command {command}: {res.Message}";
                    SetState(DeviceState.Failed, message);
                    _logger.Error(message);
                    // Clearing the slot makes HandleReceivedData drop any late data. Unlike a
                    // timeout, a write failure also marks the device Failed.
                    _taskReadCompletionSource = null;
                    return res;
                }
                // If the 2000 ms delay finishes first, a timeout result is returned and the device
                // state is left unchanged.
                if (await Task.WhenAny(_taskReadCompletionSource.Task, Task.Delay(OperationTimeOut)) !=
                    _taskReadCompletionSource.Task)
                {
                    _taskReadCompletionSource = null;
                    return new DeviceOperationResult(false, "Receive confirmation timeout.");
                }

                string receivedData = _taskReadCompletionSource.Task.Result;
                _taskReadCompletionSource = null;
                string expectedResponseStart = fullCommand + "\n\r";
                if (!receivedData.StartsWith(expectedResponseStart))
                {
                    string message = $"Error send command {command}, wrong response: {receivedData}";
                    SetState(DeviceState.Failed, message);
                    _logger.Error(message);
                    return new DeviceOperationResult(false, message);
                }
                // Example: fullCommand "ver" and the reply "ver\n\r12\n\r" leave "12\n\r", which
                // TrimEnd reduces to "12". A reply of exactly "relay on 3\n\r" gives an empty
                // message.
                receivedData = expectedResponseStart.Length == receivedData.Length ? "" : receivedData.Substring(expectedResponseStart.Length);
                receivedData = receivedData.TrimEnd('\r', '\n');
                return new DeviceOperationResult(true, receivedData);
            });
        }

        public override async Task<DeviceOperationResult> Output(byte channel, bool on)
        {
            string onString = on ? "on" : "off";
            // Example: Output(3, true) writes "relay on 3\r".
            return await SendCommand(SetOutputCommand, $"{onString} {channel}");
        }

        public override Task<DeviceOperationResult> OutputWithAutoReset(byte channel, bool on, long resetTime)
        {
            // Auto-reset is not available here; every call throws.
            throw new NotSupportedException();
        }
    }
}

/*
 * Drives a card collector over a serial port, using TLP224 packets built by Mdcl01Operation.
 * SendCommand writes one packet at a time under a one-slot semaphore, then waits up to 5000 ms on
 * a shared TaskCompletionSource. The reader's ReadHandler completes that wait with each
 * ETX-terminated reply. CheckInt skips device traffic for 30 s after the last presence reply that
 * parsed without error. SetError clears that timestamp, so the next check queries the device
 * again.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.CardCollector.MDCL01
{
    public class Mdcl01 : CardCollectorDevice<Options>
    {
        private readonly ComPortReader _comPortReader = new();
        /// <summary>
        /// Holds one slot, so only one command can own _taskCompletionSource at a time;
        /// SendCommand's reply matching depends on this.
        /// </summary>
        private readonly SemaphoreSlim _writeLock = new(1);
        /// <summary>
        /// The reply slot for the command in flight, or null between commands; replies that arrive
        /// while it is null are dropped.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;

        private const int OperationTimeOut = 5000;

        /// <summary>
        /// Starts as DateTime.MinValue, so the first CheckInt always sends a presence query.
        /// </summary>
        private DateTime _lastValidDataReceived;

        private const StopBits SerialPortStopBits = StopBits.One;
        private const int SerialPortDataBits = 8;
        private const Parity SerialPortParity = Parity.None;
        private const int SerialPortBaudRate = 9600;

        public override string ManufacturerName => "Fischer Electronicsysteme";

        public override string ModelName => "MDCL-01";

        public Mdcl01(IDeviceManager deviceManager) : base(deviceManager)
        {
            // TLP224 replies end with ETX, like the packets sent.
            _comPortReader.BarcodeSplitters = new[] { ((char)3).ToString() };
            // The reader splits incoming text on ETX and passes each chunk to HandleReceivedData.
            _comPortReader.ReadHandler = HandleReceivedData;
        }

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            // Port settings must be in place before Initialize opens the port; the framing is
            // fixed at 9600 baud, 8 data bits, no parity, one stop bit.
            _comPortReader.PortName =  Options.PortName;
            _comPortReader.PortCaptionMask = Options.PortCaptionMask;
            _comPortReader.BaudRate = SerialPortBaudRate;
            _comPortReader.StopBits = SerialPortStopBits;
            _comPortReader.DataBits = SerialPortDataBits;
            _comPortReader.Parity = SerialPortParity;

            DeviceOperationResult res = await _comPortReader.Initialize();

            if (!res.IsSuccessful)
            {
                return res;
            }

            // Sends an insert command with timeout byte 0; its result is not checked, so
            // initialization goes on even if the device times out.
            await SendCommand(Mdcl01Operation.InsertCard(0));
            return await base.InitializeImplementation();
        }

        /// <summary>
        /// Sets command complete with received data. 
        /// </summary>
        private void HandleReceivedData(string receivedData)
        {
            // Only an unfinished wait is completed; calling SetResult on a completed task would
            // throw InvalidOperationException.
            if (_taskCompletionSource?.Task is { IsCompleted: false })
            {
                _taskCompletionSource.SetResult(receivedData);
            }
        }

        protected override async Task<DeviceOperationResult> CheckInt()
        {
            DeviceOperationResult isInitialized = _comPortReader.IsPortOpened();

            if (!isInitialized.IsSuccessful)
            {
                return isInitialized;
            }

            // Every X seconds we must get card presence, including when the card acceptor is idle and the device false down.
            if ((DateTime.UtcNow - _lastValidDataReceived).TotalSeconds < 30)
            {
                return new DeviceOperationResult(true);
            }

            return await IsCardPresent();
        }

        public override async Task<DeviceOperationResult> Release()
        {
            _comPortReader?.Close();
            return await base.Release();
        }

        protected override async Task<DeviceOperationResult> RepositionCard()
        {
            return await SendCommand(Mdcl01Operation.RepositionCard());
        }

        protected override async Task<DeviceOperationResult<bool>> IsCardPresent()
        {
            // Check that port connection is ok.
            string command = Mdcl01Operation.CardPresence();
            var res = await SendCommand(command);

            if (!res.IsSuccessful)
            {
                return new DeviceOperationResult<bool>(false, res);
            }

            // res.Message carries the raw reply text that SendCommand returned.
            bool cardPresence = Mdcl01Operation.CardPresenceResult(res.Message, out string error);

            if (!string.IsNullOrEmpty(error))
            {
                SetError("Error parse result: " + error);
                return new DeviceOperationResult<bool>(false, res);
            }

            // Only a reply that parsed without error refreshes the health timestamp.
            _lastValidDataReceived = DateTime.UtcNow;

            return new DeviceOperationResult<bool>(cardPresence);
        }

       
        private async Task<DeviceOperationResult> SendCommand(string command)
        {
            return await _writeLock.Lock(async () =>
            {
                // Any wait still set is completed with an empty string before it is replaced.
                _taskCompletionSource?.SetResult("");
                // The wait is created before Write, so a reply that arrives at once still finds
                // it.
                _taskCompletionSource = new TaskCompletionSource<string>();

                var res = _comPortReader.Write(command);

                if (!res.IsSuccessful)
                {
                    SetError("Error write command " + command + ": " + res.Message);
                    _taskCompletionSource = null;
                    return res;
                }

                // Races the reply against a 5000 ms delay.
                if (await Task.WhenAny(_taskCompletionSource.Task, Task.Delay(OperationTimeOut)) !=
                    _taskCompletionSource.Task)
                {
                    // Clearing the slot makes HandleReceivedData ignore a late reply.
                    _taskCompletionSource = null;
                    return new DeviceOperationResult(false, "Receive confirmation timeout.");
                }

                // Result does not block here, because the task has already completed.
                string receivedData = _taskCompletionSource.Task.Result;
                _taskCompletionSource = null;
                return new DeviceOperationResult(true, receivedData);
            });
        }

        protected override void SetError(string message)
        {
            base.SetError(message);
            // MinValue makes the next CheckInt query the device instead of using the 30 s window.
            _lastValidDataReceived = DateTime.MinValue;
        }

        /// <inheritdoc />
        protected override async Task<DeviceOperationResult> TakeCardOutImplementation()
        {
            ThrowIfNotInitialized();

            // Both commands are always sent in this order, so the insert is sent even if the eject
            // fails. An eject failure is returned first; otherwise the method waits
            // AfterOperationDelay ms and returns the insert result.
            DeviceOperationResult result = await SendCommand(Mdcl01Operation.EjectCard(true));
            DeviceOperationResult result2 = await SendCommand(Mdcl01Operation.InsertCard(0));

            if (!result.IsSuccessful)
            {
                return result;
            }

            Thread.Sleep(Options.AfterOperationDelay);
            return   result2;
        }

        /// <inheritdoc />
        protected override async Task<DeviceOperationResult> TakeCardInImplementation()
        {
            ThrowIfNotInitialized();

            // false selects the other eject direction byte; the rest matches
            // TakeCardOutImplementation.
            DeviceOperationResult result = await SendCommand(Mdcl01Operation.EjectCard(false));
            DeviceOperationResult result2 = await SendCommand(Mdcl01Operation.InsertCard(0));

            if (!result.IsSuccessful)
            {
                return result;
            }

            Thread.Sleep(Options.AfterOperationDelay);
            return result2;
        }
    }
}

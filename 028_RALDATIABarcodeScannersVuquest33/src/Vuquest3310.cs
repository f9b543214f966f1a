/*
 * Drives a serial barcode scanner: initialization opens the port at 115200 baud, 8 data bits, no
 * parity and one stop bit, then writes a series of configuration commands. Enable and Disable
 * switch the scanner between two trigger configurations, and CheckInt sends a probe and waits for
 * its acknowledgement. Every outgoing command goes through WriteToPort, which queues it and drains
 * the queue under a lock. Incoming text is appended to a shared receive buffer, known
 * acknowledgements are stripped out, and the rest is split at carriage returns into scan lines.
 * Each line read while triggered on turns the trigger off, reports a new barcode unless it was
 * seen within the reread timeout, and re-arms while still enabled.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Ports;
using System.Runtime.Caching;
using System.Text;
using System.Text.RegularExpressions;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using NLog;
using PubSub;
using Timer = System.Timers.Timer;

namespace RALDATIA.BarcodeScanners.Vuquest3310;

public class Vuquest3310 : BarcodeScanner<Options>
{
    /// <summary>
    /// Outgoing command strings, most paired with the exact acknowledgement text that
    /// ProcessCommandAcks removes from the receive buffer; NoReadEnable has no paired
    /// acknowledgement, so any reply to it is not removed there.
    /// </summary>
    protected static class Commands
    {
        public const string TriggerOn = "\x16T\r";
        public const string TriggerOff = "\x16U\r";
        /// <summary>
        /// A scan line equal to this text, compared ignoring case, counts as a failed read, not a
        /// barcode.
        /// </summary>
        public const string ScanUnsuccessfullString = "NR";
        /// <summary>
        /// Terminates each scan line in the receive buffer; HandleReceivedData splits on it.
        /// </summary>
        public const string ResponseSplitter = "\r";

        /// <summary>
        /// The placeholder receives Options.TriggerTimeoutMsec through SetActivationTimeout; for
        /// example 5000 yields "TRGSTO5000." inside the command.
        /// </summary>
        public const string SetTriggerTimeoutFormat = "\x16M\rTRGSTO{0}.\r";

        /// <summary>
        /// Accepts any digits, so the acknowledgement is stripped whatever timeout was sent; the
        /// one-second match timeout bounds each regex match.
        /// </summary>
        public static readonly Regex SetTriggerTimeoutFormatAckRegex =
            new Regex(@"TRGSTO\d+\x06\.", RegexOptions.Compiled, TimeSpan.FromSeconds(1));

        /// <summary>
        /// Probe sent by CheckInt; receiving ShortCheckAck sets _shortCheckEvent.
        /// </summary>
        public const string ShortCheck = "\x16M\rSCNLED*.\r";
        public const string ShortCheckAck = "SCNLED0-1\x06.";

        public const string SetManualTrigger = "\x16M\rPAPHHF.\r";
        public const string SetManualTriggerAck = "PAPHHF\x06.";

        public const string SetPresentationMode = "\x16M\rTRGMOD3.\r";
        public const string SetPresentationModeAck = "TRGMOD3\x06.";

        public const string SetPresentationIlluminationTimeout = "\x16M\rTRGMLL0.\r";
        public const string SetPresentationIlluminationTimeoutAck = "TRGMLL0\x06.";

        public const string NoReadEnable = "\x16M\rSHWNRD1.\r";

        public const string DefaultSuffix = "\x16M\rVSUFCR.\r";
        public const string DefaultSuffixAck = "VSUFCR\x06.";

        public const string ConvertUpcAToEan13 = "\x16M\rUPAENA0.\r";
        public const string ConvertUpcAToEan13Ack = "UPAENA0\x06.";
    }

    private const StopBits SerialPortStopBits = StopBits.One;
    private const int SerialPortDataBits = 8;
    private const Parity SerialPortParity = Parity.None;
    private const int SerialPortBaudRate = 115200;

    /// <summary>
    /// Holds partial data across DataReceived events; every read or change happens under a lock on
    /// this builder.
    /// </summary>
    private readonly StringBuilder _receiveBuffer = new StringBuilder();
    /// <summary>
    /// Holds recently reported barcodes; each entry expires RereadTimeoutMsec after its read,
    /// suppressing the same code until then.
    /// </summary>
    private readonly MemoryCache _readBarCodesCache = new MemoryCache("BarcodeScannerReadCodes");
    /// <summary>
    /// Set by TriggerOff so a TriggerOn waiting out its delay returns early; reset by Enable and at
    /// the end of TriggerOff.
    /// </summary>
    private readonly ManualResetEventSlim _reenableEvent = new ManualResetEventSlim();
    /// <summary>
    /// Serializes queue draining so commands written from concurrent tasks are not interleaved on
    /// the port.
    /// </summary>
    private readonly Lock _operationSyncRoot = new Lock();
    private readonly ConcurrentQueue<string> _commandQueue = new ConcurrentQueue<string>();
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private SerialPort? _serialPort;
    private bool _isInitialized;
    /// <summary>
    /// True after TriggerOn has sent the presentation-mode command; received lines are treated as
    /// scan results only while this is true.
    /// </summary>
    private bool _isTriggeredOn;
    /// <summary>
    /// Set by TriggerOff, cleared by TriggerOn or by the first failed-read line, so that line is
    /// not logged as unexpected.
    /// </summary>
    private bool _isDisabling;
    /// <summary>
    /// Non-null only while CheckInt is waiting.
    /// </summary>
    private ManualResetEventSlim? _shortCheckEvent;

    public override string ManufacturerName => "Honeywell";
    public override string ModelName => "Vuquest3310";
    protected override bool ConfigIsRequired => true;


    public Vuquest3310(IPublisher publisher)
        : base(publisher)
    {
    }

    public override async Task<DeviceOperationResult> Enable()
    {
        var initResult = IsInitialized();
        if (!initResult.IsSuccessful)
        {
            return initResult;
        }

        IsEnabled = true;

        // Drops stale bytes and buffered text so lines received before Enable are not reported as
        // scans.
        _serialPort!.DiscardInBuffer();
        _receiveBuffer.Clear();
        // Clears any earlier TriggerOff signal so the TriggerOn delay below is not cut short by
        // it.
        _reenableEvent.Reset();
        if (await TriggerOn())
        {
            return new DeviceOperationResult(true);
        }

        return new DeviceOperationResult(false);
    }

    public override async Task<DeviceOperationResult> Disable()
    {
        var initResult = IsInitialized();
        if (!initResult.IsSuccessful)
        {
            return initResult;
        }

        IsEnabled = false;

        if (await TriggerOff())
        {
            return new DeviceOperationResult(true);
        }

        return new DeviceOperationResult(false);
    }

    protected override DeviceOperationResult IsInitialized()
    {
        if (!_isInitialized)
        {
            return new DeviceOperationResult(false, "Device is not initialized");
        }

        if (_serialPort is null || !_serialPort.IsOpen)
        {
            return new DeviceOperationResult(false, "Serial port is closed");
        }

        return base.IsInitialized();
    }

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        var initResult = await base.InitializeImplementation();
        // A failed base initialization throws, so the port is never opened.
        DeviceOperationException.ThrowIfNotSuccessful(initResult);

        if (!OpenSerialPort())
        {
            return new DeviceOperationResult(false, "Failed to open port");
        }

        // The configuration commands are queued and written in this order, each awaited; their
        // acknowledgements are removed from the buffer as they arrive. The manual trigger command
        // is also what TriggerOff sends.
        await SetActivationTimeout(Options.TriggerTimeoutMsec);
        await WriteToPort(Commands.SetManualTrigger);
        await WriteToPort(Commands.NoReadEnable);
        await WriteToPort(Commands.ConvertUpcAToEan13);
        await WriteToPort(Commands.DefaultSuffix);
        await WriteToPort(Commands.SetPresentationIlluminationTimeout);

        // Set only after all configuration writes, so IsInitialized fails until then.
        _isInitialized = true;
        State = DeviceState.Initialized;

        return initResult;
    }

    protected override async Task<DeviceOperationResult> CheckInt()
    {
        var initResult = IsInitialized();
        if (!initResult.IsSuccessful)
        {
            return initResult;
        }

        // A fresh event per check; ProcessShortChecks sets it on the acknowledgement, and the
        // serial error handler also sets it, which ends this wait as a success.
        _shortCheckEvent = new ManualResetEventSlim(false);

        await WriteToPort(Commands.ShortCheck);

        // Blocks the calling thread for up to CheckTimeoutMsec.
        if (_shortCheckEvent.Wait(TimeSpan.FromMilliseconds(Options.CheckTimeoutMsec)))
        {
            _shortCheckEvent = null;

            return new DeviceOperationResult(true);
        }

        _shortCheckEvent = null;

        return new DeviceOperationResult(false,
            $"Check timeout (is port name '{Options.PortName}' valid?)");
    }

    public override async Task<DeviceOperationResult> Release()
    {
        if (!_isInitialized)
        {
            return new DeviceOperationResult(true, "Already finalized.");
        }

        if (_serialPort is not null)
        {
            // Writes any commands still queued before Disable sends its own while the port is
            // open.
            ProcessCommandQueue();
            await Disable();
            // Unsubscribes before closing so no handler runs against the disposed port.
            _serialPort.DataReceived -= SerialPortDataReceivedHandler;
            _serialPort.ErrorReceived -= SerialPortErrorReceivedHandler;
            CloseSerialPort();
        }

        _isInitialized = false;

        return (await base.Release());
    }

    private async Task<bool> TriggerOn()
    {
        _isDisabling = false;

        // Waits up to ReenableDelayMsec; if TriggerOff sets the event meanwhile, this returns
        // without sending anything. With a 500 ms delay, a Disable 200 ms later cancels the
        // re-arm.
        if (_reenableEvent.Wait(Options.ReenableDelayMsec))
        {
            return true;
        }

        if (_isTriggeredOn)
        {
            return true;
        }

        _isTriggeredOn = true;
        _logger.Log(LogLevel.Info, "Trigger ON called");

        await WriteToPort(Commands.SetPresentationMode);

        return true;
    }

    private async Task<bool> TriggerOff()
    {
        // Signals first so a TriggerOn still waiting in its delay gives up.
        _isDisabling = true;
        _reenableEvent.Set();

        if (!_isTriggeredOn)
        {
            return true;
        }

        _isTriggeredOn = false;
        _logger.Log(LogLevel.Info, "Trigger OFF called");

        await WriteToPort(Commands.SetManualTrigger);

        // Reached only when the trigger was on; otherwise the event stays set until Enable resets
        // it, and TriggerOn calls return at once without writing.
        _reenableEvent.Reset();

        return true;
    }

    private Task WriteToPort(string command)
    {
        // Runs on the thread pool so the lock, the writes and the sleeps do not block the caller.
        return Task.Run(() =>
        {
            using var l = _operationSyncRoot.EnterScope();

            _commandQueue.Enqueue(command);
            ProcessCommandQueue();
        });
    }

    private void ProcessCommandQueue()
    {
        try
        {
            while (true)
            {
                if (!_commandQueue.TryDequeue(out var command))
                {
                    break;
                }

                // Commands dequeued while the port is closed are dropped, not kept.
                if (_serialPort is null || !_serialPort.IsOpen)
                {
                    continue;
                }

                _serialPort.Write(command);
                // Paces commands 100 ms apart; the six initialization commands take at least 600
                // ms of writing.
                Thread.Sleep(100);
            }
        }
        catch (Exception e)
        {
            // A write failure is reported as a failed scan; commands still queued stay for the
            // next drain.
            RaiseScanComplete(new BarcodeScanResult(null, false, "Write command failed: " + e.Message));
        }
    }

    private bool OpenSerialPort()
    {
        CloseSerialPort();

        _serialPort = new SerialPort(Options.PortName, SerialPortBaudRate, SerialPortParity, SerialPortDataBits,
            SerialPortStopBits)
        {
            Encoding = Encoding.UTF8
        };

        _serialPort.DataReceived += SerialPortDataReceivedHandler;
        _serialPort.ErrorReceived += SerialPortErrorReceivedHandler;

        for (var i = 0; i < 1; i++) // no retry
        {
            try
            {
                _serialPort.Open();
                return true;
            }
            catch (Exception)
            {
            }
        }

        // Reached when Open throws; the unopened port stays assigned with both handlers attached.
        State = DeviceState.Failed;
        _logger.Log(LogLevel.Error, "Open port " + Options.PortName + " failed");

        return false;
    }

    private void CloseSerialPort()
    {
        if (_serialPort is not null)
        {
            try
            {
                _serialPort.Close();
                _serialPort.Dispose();

                // Pauses after closing before the port can be reopened.
                Thread.Sleep(500);
            }
            catch (IOException)
            {
            }

            _serialPort = null;
        }
    }

    private void SerialPortErrorReceivedHandler(object sender, SerialErrorReceivedEventArgs e)
    {
        var errorType = e.EventType;
        var errorDescription = $"Serial port error received: {errorType}";
        _logger.Log(LogLevel.Error, errorDescription);

        // Errors are always logged but reported as scan results only while enabled.
        if (IsEnabled)
        {
            RaiseScanComplete(new BarcodeScanResult(null, false, errorDescription));
        }

        _shortCheckEvent?.Set();
    }

    /// <summary>
    /// An async void event handler; exceptions are caught here because an unobserved one escaping
    /// it could terminate the process.
    /// </summary>
    private async void SerialPortDataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
    {
        try
        {
            if (sender is not SerialPort serialPort)
            {
                return;
            }

            await HandleReceivedData(serialPort.ReadExisting());
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
        }
    }

    private async Task HandleReceivedData(string receivedData)
    {
        // Acknowledgements are stripped before splitting so their text is not taken as part of a
        // scan line.
        lock (_receiveBuffer)
        {
            _receiveBuffer.Append(receivedData);
            ProcessCommandAcks(_receiveBuffer);
        }

        // Extracts one complete line per pass; a trailing partial line waits for more data. For
        // example "123\r45" yields "123" and leaves "45".
        while (true)
        {
            string barcode;
            lock (_receiveBuffer)
            {
                var buffer = _receiveBuffer.ToString();
                var endOfCommandPos = buffer.IndexOf(Commands.ResponseSplitter, 0, StringComparison.Ordinal);
                if (endOfCommandPos == -1)
                {
                    break;
                }

                barcode = _receiveBuffer.ToString(0, endOfCommandPos);
                _receiveBuffer.Remove(0, endOfCommandPos + Commands.ResponseSplitter.Length);
            }

            // Lines arriving while the trigger is off are discarded.
            if (_isTriggeredOn)
            {
                // Turns the trigger off at once so no further reads arrive while this line is
                // handled.
                await TriggerOff();
                _isTriggeredOn = false;

                var successfull = string.Compare(barcode, Commands.ScanUnsuccessfullString,
                                      CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) != 0;

                if (successfull)
                {
                    // Repeats within the reread window are dropped silently: with
                    // RereadTimeoutMsec 2000, the same code 1.5 s later is ignored and 2.5 s later
                    // reported.
                    var barcoderRaw = _readBarCodesCache.Get(barcode);
                    if (barcoderRaw is null)
                    {
                        _readBarCodesCache.Add(barcode, new object(),
                            DateTime.UtcNow.AddMilliseconds(Options.RereadTimeoutMsec));
                        RaiseScanComplete(new BarcodeScanResult(barcode, true));
                    }
                }
                else
                {
                    if (_isDisabling)
                    {
                        _isDisabling = false;
                    }
                    else
                    {
                        _logger.Log(LogLevel.Warn, "NR code without disable.");
                    }
                }
            }

            // Re-arms after every line, discarded ones included, subject to TriggerOn's delay.
            if (IsEnabled)
            {
                await TriggerOn();
            }
        }
    }

    private void ProcessCommandAcks(StringBuilder receiveBuffer)
    {
        // Replace removes every occurrence of each fixed acknowledgement.
        receiveBuffer.Replace(Commands.ConvertUpcAToEan13Ack, string.Empty);
        receiveBuffer.Replace(Commands.DefaultSuffixAck, string.Empty);
        receiveBuffer.Replace(Commands.SetManualTriggerAck, string.Empty);
        receiveBuffer.Replace(Commands.SetPresentationModeAck, string.Empty);
        receiveBuffer.Replace(Commands.SetPresentationIlluminationTimeoutAck, string.Empty);

        ProcessSetTriggerTimeoutResponse(receiveBuffer);
        ProcessShortChecks(receiveBuffer);
    }

    /// <summary>
    /// Removes one match per pass and rescans until none remain, so several acknowledgements in one
    /// chunk are all removed.
    /// </summary>
    private void ProcessSetTriggerTimeoutResponse(StringBuilder receiveBuffer)
    {
        while (true)
        {
            var text = receiveBuffer.ToString();
            var res = Commands.SetTriggerTimeoutFormatAckRegex.Match(text);
            if (res.Success)
            {
                receiveBuffer.Remove(res.Index, res.Length);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Each removed acknowledgement sets the event; with no check pending it is removed with no
    /// other effect.
    /// </summary>
    private void ProcessShortChecks(StringBuilder receiveBuffer)
    {
        while (true)
        {
            var text = receiveBuffer.ToString();
            var index = text.IndexOf(Commands.ShortCheckAck, StringComparison.InvariantCulture);
            if (index == -1)
            {
                break;
            }

            receiveBuffer.Remove(index, Commands.ShortCheckAck.Length);
            _shortCheckEvent?.Set();
        }
    }

    private async Task SetActivationTimeout(int triggerTimeout)
    {
        await WriteToPort(string.Format(Commands.SetTriggerTimeoutFormat, triggerTimeout));
    }
}

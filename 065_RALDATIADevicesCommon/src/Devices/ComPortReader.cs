/*
 * Opens a serial port, either by its configured name or by probing candidate ports, and splits
 * incoming text into separate reads for its owner. The owner supplies Check to confirm a probed
 * port holds the right device, ReadHandler to receive each read, and ErrorHandler for port errors.
 * Incoming data is buffered and cut at the earliest splitter string. A remainder with no splitter
 * is flushed by a timer once no more data arrives. One lock, shared by the receive handler and the
 * timer callback, keeps the buffer and timer consistent across their threads.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using RALDATIA.Devices.Shared;
using NLog;
using Timer = System.Timers.Timer;

namespace RALDATIA.Devices.Common.Devices
{
    public class ComPortReader
    {
        /// <summary>
        /// Upper bound, in milliseconds, for the timer that flushes a read without a splitter.
        /// </summary>
        private const int MaxTimeMillisecondsSplitter = 5000;
        
        /// <summary>
        /// Pending flush of unsplit data; it is stopped and replaced on every receive.
        /// </summary>
        private Timer _timeSplitterTimer;
        
        private SerialPort SerialPort { get; set; }

        /// <summary>
        /// Parity, DataBits and StopBits are applied only when set; null leaves the SerialPort
        /// defaults.
        /// </summary>
        public Parity? Parity { get; set; }

        public int? DataBits { get; set; }

        public StopBits? StopBits { get; set; }

        /// <summary>
        /// The earliest match wins, and a tie keeps the splitter listed first. So on Windows "\r\n"
        /// is consumed whole rather than leaving a "\n" behind. An empty array disables buffering.
        /// </summary>
        public string[] BarcodeSplitters { get; set; } = { Environment.NewLine, "\r", "\n" };

        /// <summary>
        /// 0 or any value of 5000 or more means 5000 ms; for example, 200 gives 200 ms.
        /// </summary>
        public int TimeMillisecondsSplitter { get; set; } = 0;
        
        public int BaudRate { get; set; } = 9600;

        public string PortName { get; set; }

        /// <summary>
        /// Substring that a port's device description must contain to be probed during
        /// auto-discovery; empty means every port is probed.
        /// </summary>
        public string PortCaptionMask { get; set; }

        /// <summary>
        /// Set only after a probed port opens and passes Check.
        /// </summary>
        public string AutoDiscoveredPortName { get; private set; }

        public string DeviceNotFoundComment { get; set; }

        /// <summary>
        /// An explicitly configured port name takes precedence over the discovered one.
        /// </summary>
        public string ActualComPort => (!string.IsNullOrEmpty(PortName)) ? PortName : AutoDiscoveredPortName;

        public bool IsPortOpen => SerialPort?.IsOpen == true;

        private readonly StringBuilder _receiveBuffer = new StringBuilder();

        public Func<Task<DeviceOperationResult>> Check { get; set; }

        public Action<string> ErrorHandler { get; set; }

        public Action<string> ReadHandler { get; set; }

        /// <summary>
        /// Filters the discovered ports before probing; by default it filters by PortCaptionMask.
        /// </summary>
        public Func<ComPortInfo[], ComPortInfo[]> ProcessComPortInfos { get; set; }

        /// <summary>
        /// Limits discovery and failure logging to the first Initialize call, so retries do not
        /// repeat it.
        /// </summary>
        private bool _firstInitialization = true;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private readonly object _handleCodeLockObject = new object();

        public ComPortReader()
        {
            ProcessComPortInfos = ProcessComPortInfosFilterByMask;
        }

        /// <summary>
        /// The first-initialization flag is cleared whether or not the port opened.
        /// </summary>
        public async Task<DeviceOperationResult> Initialize()
        {
            if (!await OpenSerialPort())
            {
                _firstInitialization = false;
                return new DeviceOperationResult(false, "Failed to open port");
            }

            _firstInitialization = false;

            return new DeviceOperationResult(true);
        }

        public void Close()
        {
            CloseSerialPort();
        }

        private ComPortInfo[] GetComPortInfos()
        {
            // Queries WMI for Plug and Play entities whose caption contains "(COM". Each port gets
            // the description of the first such entity whose caption contains its name, or null if
            // there is none.
            using var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'");

            var ports = SerialPort.GetPortNames();
            var devices = searcher.Get().Cast<ManagementBaseObject>().ToList();
            IEnumerable<ComPortInfo> res = ports.Select(p => new ComPortInfo
            {
                PortName = p,
                Description = (string)devices.FirstOrDefault(i => ((string)i["Caption"]).Contains(p))?["Description"]
            });
            
            return res.ToArray();
        }

        private async Task<bool> OpenSerialPort()
        {
            // An empty name or "Auto" switches to auto-discovery.
            if (string.IsNullOrEmpty(PortName) || PortName == "Auto")
            {
                if (_firstInitialization)
                {
                    _logger.Trace("COM Port is not defined. Try to discover...");
                }

                AutoDiscoveredPortName = null;

                var ports = ProcessComPortInfos(GetComPortInfos());
                if (_firstInitialization)
                {
                    var portsList = string.Join(", ", ports.Select(p => p.Description + " (" + p.PortName + ")"));
                    _logger.Trace("COM Ports to check: " + portsList);
                }

                // Candidates are opened one at a time. AutoDiscoveredPortName is set before Check
                // runs so that ActualComPort names the probed port; on failure it is cleared and
                // the next port is tried.
                foreach (var port in ports)
                {
                    var result = TryOpenSerialPort(port.PortName);
                    if (result)
                    {
                        AutoDiscoveredPortName = port.PortName;
                        var checkResult = await Check();
                        if (!checkResult.IsSuccessful)
                        {
                            AutoDiscoveredPortName = null;
                        }
                        else
                        {
                            if (_firstInitialization)
                            {
                                _logger.Trace("Device is found on port '" + port.PortName + "'");
                            }

                            return true;
                        }
                    }
                }

                if (_firstInitialization)
                {
                    _logger.Trace("Device is not found. " + DeviceNotFoundComment);
                }

                return false;
            }
            else if (!TryOpenSerialPort(PortName))
            {
                if (_firstInitialization)
                {
                    _logger.Error("Open port " + PortName + " failed");
                }
                return false;
            }

            return true;
        }

        private bool TryOpenSerialPort(string port)
        {
            // Any earlier port is closed first, so only one SerialPort exists at a time.
            CloseSerialPort();
            
            // Received text is decoded as UTF-8.
            SerialPort = new SerialPort(port, BaudRate)
            {
                Encoding = Encoding.UTF8
            };
            if (Parity.HasValue)
            {
                SerialPort.Parity = Parity.Value;
            }
            
            if (StopBits.HasValue)
            {
                SerialPort.StopBits = StopBits.Value;
            }
            
            if (DataBits.HasValue)
            {
                SerialPort.DataBits = DataBits.Value;
            }
            
            // Handlers are attached before Open so that no early data or error events are missed.
            SerialPort.DataReceived += SerialPortDataReceivedHandler;
            SerialPort.ErrorReceived += SerialPortErrorReceivedHandler;
            
            // Any exception from Open counts as failure to open.
            try
            {
                SerialPort.Open();

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        private void CloseSerialPort()
        {
            if (SerialPort != null)
            {
                try
                {
                    SerialPort.Close();
                    SerialPort.Dispose();
                    // Blocks the caller for half a second after disposing. An IOException skips
                    // the wait, but the field is still cleared.
                    Thread.Sleep(500);
                }
                catch (System.IO.IOException)
                {
                }

                SerialPort = null;
            }
        }

        private void SerialPortErrorReceivedHandler(object sender, SerialErrorReceivedEventArgs e)
        {
            var log = $"Serial port error received: {e.EventType}";
            _logger.Error(log);
            ErrorHandler?.Invoke(log);
        }

        private void SerialPortDataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            // Reads only when the event comes from an open SerialPort.
            if (sender is SerialPort { IsOpen: true } serialPort)
            {
                string data;
                try
                {
                    data = serialPort.ReadExisting();
                }
                catch (InvalidOperationException)
                {
                    // Closed by Close() after the event was raised; the data goes with the port.
                    return;
                }

                HandleReceivedData(data);
            }
        }
        
        /// <summary>
        /// Runs under the shared lock, and ReadHandler is called while the lock is held. For
        /// example, with the default splitters, "123\r\n45" yields the read "123" and leaves "45"
        /// buffered for the timer.
        /// </summary>
        private void HandleReceivedData(string receivedData)
        {
            lock(_handleCodeLockObject)
            {
                // New data cancels any pending flush; a new timer is started below if a remainder
                // is left.
                _timeSplitterTimer?.Stop();
                _timeSplitterTimer = null;

                _logger.Debug("{comPort} read: {data}", this.ActualComPort, receivedData);
                
                // Without splitters, each received chunk goes to ReadHandler unbuffered.
                if (!BarcodeSplitters.Any())
                {
                    // handling without splitter
                    _logger.Debug("{comPort} handle no splitters: {data}", this.ActualComPort, receivedData);
                    ReadHandler(receivedData);
                    return;
                }
                
                // add data to buffer
                _receiveBuffer.Append(receivedData);
                
                while (true)
                {
                    var data = _receiveBuffer.ToString();
                    
                    string usedSplitter = string.Empty;
                    int barcodeInformationEndIndex = -1;
                    // Finds the splitter that occurs earliest in the buffer; on equal positions
                    // the one listed first is kept.
                    foreach (var splitter in BarcodeSplitters)
                    {
                        var splitterIndex = data.IndexOf(splitter, 0, StringComparison.Ordinal);
                        
                        if (splitterIndex >= 0)
                        {
                            if (barcodeInformationEndIndex < 0)
                            {
                                usedSplitter = splitter;
                                barcodeInformationEndIndex = splitterIndex;
                            }
                            else if (splitterIndex < barcodeInformationEndIndex)
                            {
                                usedSplitter = splitter;
                                barcodeInformationEndIndex = splitterIndex;
                            }
                        }
                    }

                    if (barcodeInformationEndIndex < 0)
                    {
                        break;
                    }

                    var barcodeInformation = _receiveBuffer.ToString(0, barcodeInformationEndIndex);
                    // Removes the read together with its splitter; for "123\r\n45" that is 5
                    // characters, leaving "45".
                    _receiveBuffer.Remove(0, barcodeInformationEndIndex + usedSplitter.Length);

                    _logger.Debug("{comPort} handle: {data}", this.ActualComPort, barcodeInformation);

                    ReadHandler(barcodeInformation);
                }
                
                // A remainder without a splitter is delivered by the timer unless more data
                // arrives first.
                if (_receiveBuffer.Length > 0)
                {
                    _timeSplitterTimer = new Timer(TimeMillisecondsSplitter > 0 && TimeMillisecondsSplitter < MaxTimeMillisecondsSplitter ? TimeMillisecondsSplitter : MaxTimeMillisecondsSplitter);
                    _timeSplitterTimer.Elapsed += OnTimeSplitterElapsed;
                    _timeSplitterTimer.Start();
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and delivers the whole buffered remainder as one read.
        /// </summary>
        private void OnTimeSplitterElapsed(object sender, ElapsedEventArgs e)
        {
            lock (_handleCodeLockObject)
            {
                if (_receiveBuffer.Length > 0)
                {
                    _logger.Debug("{comPort} handle in timer: {data}", this.ActualComPort, _receiveBuffer);
                    ReadHandler(_receiveBuffer.ToString());
                    _receiveBuffer.Clear();
                }

                _timeSplitterTimer.Stop();
                _timeSplitterTimer = null;
            }
        }

        /// <summary>
        /// With a mask set, ports with a null description are dropped; with no mask the array is
        /// returned unchanged.
        /// </summary>
        public ComPortInfo[] ProcessComPortInfosFilterByMask(ComPortInfo[] infos)
        {
            if (string.IsNullOrEmpty(PortCaptionMask)) return infos;

            return infos.Where(i =>
                i.Description != null && i.Description.Contains(PortCaptionMask)).ToArray();
        }

        /// <summary>
        /// Guard used by both Write overloads before touching the port.
        /// </summary>
        public DeviceOperationResult IsPortOpened()
        {
            if (SerialPort == null) return new DeviceOperationResult(false, "Port is not defined and not detected");
            if (!SerialPort.IsOpen) return new DeviceOperationResult(false, "Port is closed");

            return new DeviceOperationResult(true);
        }

        /// <summary>
        /// The string is encoded with the port's UTF-8 encoding. Any write exception is logged at
        /// Fatal level and returned as a failed result.
        /// </summary>
        public DeviceOperationResult Write(string data)
        {
            var checkPortRes = IsPortOpened();
            if (!checkPortRes.IsSuccessful) return checkPortRes;

            _logger.Debug("{comPort} write: {data}", this.ActualComPort, data);

            try
            {
                SerialPort.Write(data);
            }
            catch (Exception e)
            {
                var message = "Error COM port write: " + e.Message;
                _logger.Fatal(e, message);

                return new DeviceOperationResult(false, message);
            }

            return new DeviceOperationResult(true);
        }

        public DeviceOperationResult Write(byte[] data)
        {
            var checkPortRes = IsPortOpened();
            if (!checkPortRes.IsSuccessful) return checkPortRes;

            // Bytes are logged as hex pairs via BitConverter.
            _logger.Debug("{comPort} write: {data}", this.ActualComPort, BitConverter.ToString(data));

            try
            {
                SerialPort.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                var message = "Error COM port write: " + e.Message;
                _logger.Fatal(e, message);

                return new DeviceOperationResult(false, message);
            }

            return new DeviceOperationResult(true);
        }
    }
}

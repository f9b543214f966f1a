/*
 * Drives an LED controller attached to a serial port. ArduinoType exports the Arduino device class
 * through MEF, and Arduino sets up a ComPortReader from its Options during initialization. Each On
 * and Off request goes through WriteCommand, which checks the port number and color, keeps writes
 * at least 20 ms apart using the shared _lastDataSend, and sends one text line per command.
 * Release closes the serial port before handing off to the base class.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Led.Arduino
{
    [Export(typeof(IDeviceType))]
    public class ArduinoType : IDeviceType
    {
        public Guid Id => new("0F1A33F2-D075-48DE-896A-22DD9E2782FA");
        public Type Type => typeof(Arduino);
    }

    public class Arduino : LedDevice<Options>
    {
        private const int ControllerPortsCount = 25;

        private readonly ComPortReader _comPortReader;
        private DateTime _lastDataSend;
        private const int MinIntervalMs = 20;

        private const StopBits SerialPortStopBits = StopBits.One;
        private const int SerialPortDataBits = 8;
        private const Parity SerialPortParity = Parity.None;
        private const int SerialPortBaudRate = 115200;

        public override string ManufacturerName => "Arduino";
        public override string ModelName => "Arduino";
        /// <summary>
        /// A configured count is used only when it is 1 to 24; zero, negatives or 25 and above fall
        /// back to 25. For example, the default of 8 gives 8, while 30 gives 25.
        /// </summary>
        protected override int PortsCount => Options.PortsCount is > 0 and < ControllerPortsCount ? Options.PortsCount : ControllerPortsCount;

        public Arduino()
        {
            // Text read from the serial port is passed to HandleReceivedData.
            _comPortReader = new ComPortReader { ReadHandler = HandleReceivedData };
        }

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            _comPortReader.PortName = Options.PortName;
            _comPortReader.PortCaptionMask = Options.PortCaptionMask;
            _comPortReader.BaudRate = SerialPortBaudRate;
            _comPortReader.StopBits = SerialPortStopBits;
            _comPortReader.DataBits = SerialPortDataBits;
            _comPortReader.Parity = SerialPortParity;

            // The serial settings must be assigned before Initialize opens the port. If opening
            // fails, the reader's result is returned and base initialization is skipped.
            var result = await _comPortReader.Initialize();

            if (!result.IsSuccessful)
            {
                return result;
            }

            return await base.InitializeImplementation();
        }

        private static void HandleReceivedData(string receivedData)
        {
        }


        protected override Task<DeviceOperationResult> CheckInt()
        {
            //Check COM
            var serialPortResult = _comPortReader.IsPortOpened();
            if (!serialPortResult.IsSuccessful)
            {
                return Task.FromResult(serialPortResult);
            }

            return Task.FromResult(new DeviceOperationResult(true));
        }


        public override async Task<DeviceOperationResult> Release()
        {
            // A second Release after finalization reports success without touching the port again.
            if (State == DeviceState.Finalized)
            {
                return new DeviceOperationResult(true, "Already finalized.");
            }

            _comPortReader?.Close();

            return await base.Release();
        }

        public override Task<DeviceOperationResult> On(int number)
        {
            // When no color is given, the LED is set to full white and turns off after the
            // configured auto-off time.
            var result = WriteCommand(number, "FFFFFF", Options.AutoTurnOffInSeconds);
            if (!result.IsSuccessful)
            {
                return Task.FromResult(result);
            }
            return base.On(number);
        }

        protected override Task<DeviceOperationResult> OnImplementation(int number, Color color)
        {
            var port = Options.Ports.FirstOrDefault(x => x.PortNumber == number);
            // Ports with no entry in Options.Ports, or whose default color is "#000000", get the
            // auto-off timer. Other ports get null, which CombineCommand turns into "ON", so they
            // stay lit.
            var timer = port is null || port.DefaultColor == "#000000" ? Options.AutoTurnOffInSeconds : (int?)null;
            var result = WriteCommand(number, $"{color.R:X2}{color.G:X2}{color.B:X2}", timer);
            if (!result.IsSuccessful)
            {
                return Task.FromResult(result);
            }
            return base.OnImplementation(number, color);
        }

        protected override Task<DeviceOperationResult> OffImplementation(int number)
        {
            // A duration of 0 is formatted as "000".
            var result = WriteCommand(number, "000000", 0);
            if (!result.IsSuccessful)
            {
                return Task.FromResult(result);
            }
            return base.OffImplementation(number);
        }

        private DeviceOperationResult WriteCommand(int number, string color, int? duration)
        {
            if (!CheckPortNumber(number))
            {
                return new DeviceOperationResult(false, "Invalid port number.");
            }

            if (color.Length != 6)
            {
                return new DeviceOperationResult(false, "Color must be in HEX format (FFFFFF).");
            }

            var sendDifference = (DateTime.UtcNow - _lastDataSend).TotalMilliseconds;

            // If the last write was 5 ms ago, 6 < 20, so the thread sleeps 15 ms. A gap of 19.5 ms
            // gives 20.5 and does not sleep.
            if (sendDifference + 1 < MinIntervalMs)
            {
                Thread.Sleep((int)(MinIntervalMs - sendDifference));
            }
            _lastDataSend = DateTime.UtcNow;
            return _comPortReader.Write(CombineCommand(number, color, duration));
        }

        private string CombineCommand(int number, string color, int? duration)
        {
            // For port 3 in red with 10 seconds, the line is "L03-FF0000-010\n"; with no duration
            // it is "L03-FF0000-ON\n". D3 pads to three digits, but values above 999 print all
            // their digits.
            var durationString = duration.HasValue ? $"{duration.Value:D3}" : "ON";
            return $"L{number:D2}-{color}-{durationString}\n";
        }
    }

    public class Options : LedOptions
    {
        [XmlAttribute]
        public string PortName { get; set; }
        [XmlAttribute]
        public string PortCaptionMask { get; set; }
        /// <summary>
        /// If the XML attribute is absent, the count defaults to 8 ports.
        /// </summary>
        [XmlAttribute]
        public int PortsCount { get; set; } = 8;
    }
}

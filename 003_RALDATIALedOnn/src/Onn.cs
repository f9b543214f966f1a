/*
 * Drives a single-port serial LED controller by sending five-byte frames through a ComPortReader.
 * Initialization copies the port name and caption mask from Options, along with fixed 9600 8N1
 * settings, onto the reader and opens it before the base initialization runs. Turning a light on
 * maps the color to a code from 2 to 8, and turning it off sends code 1. Each write passes the
 * same range check and frame builder before the base class handles the change. Release closes the
 * port unless the device is already finalized.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using System;
using System.IO.Ports;
using System.Threading.Tasks;

namespace RALDATIA.Led.Onn {
    public class Onn : LedDevice<Options> {

        private readonly ComPortReader _comPortReader;

        private const StopBits SerialPortStopBits = StopBits.One;
        private const int SerialPortDataBits = 8;
        private const Parity SerialPortParity = Parity.None;
        private const int SerialPortBaudRate = 9600;


        public override string ManufacturerName => "ONN";
        public override string ModelName => "M4T";

        private const int ControllerPortsCount = 1;
        protected override int PortsCount => ControllerPortsCount;

        public Onn() {
            _comPortReader = new ComPortReader { ReadHandler = HandleReceivedData };
        }

        /// <summary>
        /// The port settings must be set before _comPortReader.Initialize, the call that uses them.
        /// If the open fails, its result is returned as is and base initialization is skipped.
        /// </summary>
        protected override async Task<DeviceOperationResult> InitializeImplementation() {
            _comPortReader.PortName = Options.PortName;
            _comPortReader.PortCaptionMask = Options.PortCaptionMask;
            _comPortReader.BaudRate = SerialPortBaudRate;
            _comPortReader.StopBits = SerialPortStopBits;
            _comPortReader.DataBits = SerialPortDataBits;
            _comPortReader.Parity = SerialPortParity;


            var comPortReaderInititializeResult = await _comPortReader.Initialize();
            if(!comPortReaderInititializeResult.IsSuccessful) {
                return comPortReaderInititializeResult;
            }

            return await base.InitializeImplementation();
        }

        private static void HandleReceivedData(string receivedData) { }

        /// <summary>
        /// The health check only reports whether the port is still open; it sends no frame to the
        /// controller.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt() {
            var checkResult = _comPortReader.IsPortOpened();
            if(!checkResult.IsSuccessful)
                return Task.FromResult(checkResult);

            return Task.FromResult(new DeviceOperationResult(true));
        }

        public override async Task<DeviceOperationResult> Release() {
            // Returning early here keeps Close and base.Release from running again on an already
            // finalized device.
            if (State == DeviceState.Finalized) {
                return new DeviceOperationResult(true, "Already finalized.");
            }
            _comPortReader?.Close();
            return await base.Release();
        }

        public override Task<DeviceOperationResult> On(int number) {
            // Code 0x02 is the same code OnImplementation sends for Lime; if the write fails,
            // base.On is not called.
            var writeResult = WriteCommand(0x02);
            if (!writeResult.IsSuccessful)
                return Task.FromResult(writeResult);
            return base.On(number);
        }

        protected override Task<DeviceOperationResult> OnImplementation(int number, System.Drawing.Color color) {
            byte command;
            // Colors are matched by ARGB value, so Color.FromArgb(255, 0, 255, 0) selects 0x2 like
            // Lime, even though Color equality would also compare names. Any color not listed
            // falls back to 0x1, the code OffImplementation sends.
            if(ColorEqual(color, System.Drawing.Color.Lime)) command = 0x2;
            else if (ColorEqual(color, System.Drawing.Color.Blue)) command = 0x3;
            else if (ColorEqual(color, System.Drawing.Color.Red)) command = 0x4;
            else if (ColorEqual(color, System.Drawing.Color.Cyan)) command = 0x5;
            else if (ColorEqual(color, System.Drawing.Color.Yellow)) command = 0x6;
            else if (ColorEqual(color, System.Drawing.Color.Magenta)) command = 0x7;
            else if (ColorEqual(color, System.Drawing.Color.White)) command = 0x8;
            else command = 0x1;

            var writeResult = WriteCommand(command);
            if (!writeResult.IsSuccessful)
                return Task.FromResult(writeResult);

            return base.OnImplementation(number, color);
        }

        private bool ColorEqual(System.Drawing.Color a, System.Drawing.Color b) {
            return a.ToArgb() == b.ToArgb();
        }

        protected override Task<DeviceOperationResult> OffImplementation(int number) {
            var writeResult = WriteCommand(0x1);
            if (!writeResult.IsSuccessful)
                return Task.FromResult(writeResult);

            return base.OffImplementation(number);
        }

        /// <summary>
        /// Codes outside 1 to 8 are refused without touching the port. A valid code such as 0x4
        /// goes out as FF 04 01 01 AA, with buzzer and flash always 1.
        /// </summary>
        private DeviceOperationResult WriteCommand(byte light) {
            if(light < 1 || light > 8)
                return new DeviceOperationResult(false, "Color must be in range 1-8.");
            return _comPortReader.Write(CombineCommand(light, 1, 1));
        }

        private byte[] CombineCommand(byte light, byte buzzer, byte flash)
        {
            return new byte[] { 0xFF, light, buzzer, flash, 0xAA };
        }
    }
}

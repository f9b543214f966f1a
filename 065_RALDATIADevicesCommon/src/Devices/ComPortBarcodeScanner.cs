/*
 * Exposes a serial-port barcode scanner as a device. A ComPortReader opens the port and, through
 * callbacks, turns received text and port errors into scan results. Initialization copies the port
 * name and baud rate into the reader before opening the port, then continues with the base scanner
 * initialization. Release closes the port before the base release.
 */
using System;
using System.ComponentModel.Composition;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using PubSub;

namespace RALDATIA.Devices.Common.Devices
{
    /// <summary>
    /// Makes the scanner discoverable through MEF under a fixed Id.
    /// </summary>
    [Export(typeof(IDeviceType))]
    public class ComPortBarcodeScannerType : IDeviceType
    {
        public Guid Id => new Guid("441E1B83-BD12-4738-AAC0-A6FB8404B73A");

        public Type Type => typeof(ComPortBarcodeScanner);
    }

    public class ComPortBarcodeScanner : BarcodeScanner<ComPortBarcodeScannerOptions>
    {
        private readonly ComPortReader _comPortReader;
        
        public override string ModelName => "Barcode scanner";
        
        public override string ManufacturerName => "Generic";

        protected string ActualComPort => _comPortReader.ActualComPort;
        
        public bool IsPortOpen => _comPortReader.IsPortOpen;

        public ComPortBarcodeScanner(IPublisher publisher) : base(publisher)
        {
            // Because CheckInt always succeeds, auto-discovery accepts the first candidate port
            // that opens.
            _comPortReader = new ComPortReader
            {
                Check = CheckInt,
                ErrorHandler = SerialPortErrorHandler,
                ReadHandler = SerialPortReadHandler
            };
        }

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            _comPortReader.PortName = Options.PortName;
            _comPortReader.BaudRate = Options.BaudRate;

            var res = await _comPortReader.Initialize();
            if (!res.IsSuccessful)
            {
                return res;
            }

            return await base.InitializeImplementation();
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        private void SerialPortErrorHandler(string message)
        {
            // Port errors become failed scans only while the scanner is enabled; otherwise they
            // are dropped.
            if (IsEnabled)
            {
                RaiseScanComplete(new BarcodeScanResult(null, false, message));
            }
        }

        private void SerialPortReadHandler(string barcode)
        {
            // Blank reads and bare line breaks are ignored. With the default splitters, line ends
            // are already consumed by ComPortReader.
            if (IsEnabled && !string.IsNullOrWhiteSpace(barcode) && barcode != Environment.NewLine)
            {
                RaiseScanComplete(new BarcodeScanResult(barcode, true));
            }
        }

        public override Task<DeviceOperationResult> Release()
        {
            _comPortReader.Close();
            return base.Release();
        }
    }
}

/*
 * Reads RFID codes from a serial port through a ComPortReader and reports them as RfidReadResult
 * events. The constructor wires the reader's check, error, read and port-list callbacks to this
 * class. InitializeImplementation then copies the serial settings from Options into the reader
 * before initializing it, and Release closes it. Subclasses adapt a specific device by overriding
 * ProcessPortRead, ProcessComPortInfos, Splitter and DeviceNotFoundComment.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;

namespace RALDATIA.Devices.Common.Devices
{
    public class ComPortRfidReader : RfidReader<ComPortRfidReaderOptions>
    {
        private readonly ComPortReader _comPortReader;
        public override string ModelName => nameof (ComPortRfidReader);

        public override string ManufacturerName => "Generic";

        protected virtual string DeviceNotFoundComment { get; } = string.Empty;

        /// <summary>
        /// Empty by default. InitializeImplementation hands it to the reader only when it has
        /// entries, so an empty array leaves the reader's BarcodeSplitters as they were.
        /// </summary>
        protected virtual string[] Splitter { get; } = [];


        public ComPortRfidReader()
        {
            _comPortReader = new ComPortReader
            {
                Check = CheckInt,
                ErrorHandler = SerialPortErrorHandler,
                ReadHandler = SerialPortReadHandler,
                ProcessComPortInfos = ProcessComPortInfos
            };
        }

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            _comPortReader.PortName = Options.PortName;
            _comPortReader.BaudRate = Options.BaudRate;
            _comPortReader.DataBits = Options.DataBits;
            _comPortReader.StopBits = Options.StopBits;
            _comPortReader.Parity = Options.Parity;
            _comPortReader.TimeMillisecondsSplitter = Options.TimeMillisecondsSplitter;

            _comPortReader.DeviceNotFoundComment = DeviceNotFoundComment;

            if (Splitter.Any())
            {
                _comPortReader.BarcodeSplitters = Splitter;
            }

            // Runs only after every setting above is assigned. A failed result is returned as it
            // is, and base initialization is skipped.
            var res = await _comPortReader.Initialize();

            if (!res.IsSuccessful)
            {
                return res;
            }

            return await base.InitializeImplementation();
        }


        /// <summary>
        /// The health check is whatever IsPortOpened returns, wrapped in an already completed task.
        /// </summary>
        protected override Task<DeviceOperationResult> CheckInt() => Task.FromResult(_comPortReader.IsPortOpened());
        
        /// <summary>
        /// Port errors are reported as a failed read carrying the message as its reason, but are
        /// dropped while the reader is disabled.
        /// </summary>
        private void SerialPortErrorHandler(string message)
        {
            if (IsEnabled)
            {
                RaiseReadComplete(new RfidReadResult(null, false, message));
            }
        }

        private void SerialPortReadHandler(string code)
        {
            if (IsEnabled)
            {
                // Subclasses may transform the raw code here. A null or empty result suppresses
                // the event, so returning empty filters a read out.
                code = ProcessPortRead(code);

                if (!string.IsNullOrEmpty(code))
                {
                    RaiseReadComplete(new RfidReadResult(code, true, null));
                }
            }
        }

        protected virtual string ProcessPortRead(string code)
        {
            return code;
        }

        protected virtual ComPortInfo[] ProcessComPortInfos(ComPortInfo[] infos)
        {
            return infos;
        }


        public override async Task<DeviceOperationResult> Release()
        {
            _comPortReader?.Close();

            return await base.Release();
        }
    }


    /// <summary>
    /// Serialized as an element named Options whose settings are XML attributes. The defaults give
    /// 9600 baud, 8 data bits, one stop bit and no parity.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Options")]
    public class ComPortRfidReaderOptions : RfidReaderOptions
    {
        [System.Xml.Serialization.XmlAttribute]
        public string PortName { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int BaudRate { get; set; } = 9600;

        [System.Xml.Serialization.XmlAttribute]
        public int DataBits { get; set; } = 8;

        [System.Xml.Serialization.XmlAttribute]
        public StopBits StopBits { get; set; } = StopBits.One;

        [System.Xml.Serialization.XmlAttribute]
        public Parity Parity { get; set; } = Parity.None;

        [System.Xml.Serialization.XmlAttribute]
        public int TimeMillisecondsSplitter { get; set; }
    }
}

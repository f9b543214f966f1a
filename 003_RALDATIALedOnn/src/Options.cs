/*
 * XML-attribute settings for the serial port name and caption mask that Onn passes to its port
 * reader.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Led.Onn {
    public class Options : LedOptions {
        [XmlAttribute]
        public string PortName { get; set; }

        [XmlAttribute]
        public string PortCaptionMask { get; set; }
    }
}

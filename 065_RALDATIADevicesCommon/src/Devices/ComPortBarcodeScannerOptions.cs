/*
 * Adds the serial port name and a baud rate, defaulting to 9600, to the scanner options read from
 * the XML Options element.
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    [XmlRoot(ElementName = "Options")]
    public class ComPortBarcodeScannerOptions : BarcodeScannerOptions
    {
        [XmlAttribute]
        public string PortName { get; set; }

        [XmlAttribute] 
        public int BaudRate { get; set; } = 9600;
    }    
}

/*
 * Connection settings stored as XML attributes: a port name and a caption mask, which
 * InitializeImplementation copies to the port reader.
 */
using System.Xml.Serialization;

namespace RALDATIA.InputOutput.Numato.Usb
{
    public class Options
    {
        [XmlAttribute]
        public string PortName { get; set; }

        [XmlAttribute]
        public string PortCaptionMask { get; set; }
    }
}

/*
 * XML-configured network address of the terminal; the port defaults to 6001, matching the client's
 * default.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.WeighingTerminals.DD1010
{
    public class Options: WeighingTerminalOptions
    {
        [XmlAttribute]
        public string IpAddress { get; set; }
        [XmlAttribute]
        public int IpPort { get; set; } = 6001;
    }
}

/*
 * XML-bound LED settings: the auto-off timeout in seconds, and port entries that pair a 1-based
 * port number with a colour to show when off.
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    public class LedOptions
    {
        [XmlAttribute] public int AutoTurnOffInSeconds { get; set; } = 300;

        [XmlArray("Ports")]
        [XmlArrayItem("Port")]
        public Port[] Ports { get; set; }
    }

    public class Port
    {
        /// <summary>
        /// A port left at this value has no default colour, so Off calls OffImplementation instead.
        /// </summary>
        public const string DefaultColorValue = "#000000";

        [XmlAttribute] public int PortNumber { get; set; } = 1;

        [XmlAttribute]
        public string DefaultColor { get; set; } = DefaultColorValue;
    }
}

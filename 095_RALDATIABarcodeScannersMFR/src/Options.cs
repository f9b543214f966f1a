/*
 * Reader settings: an IP address and a port, defaulting to 10001, serialized as XML attributes.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.BarcodeScanners.MFR;

public class Options : BarcodeScannerOptions
{
    [System.Xml.Serialization.XmlAttribute]
    public string? IpAddress { get; set; }

    [System.Xml.Serialization.XmlAttribute]
    public int IpPort { get; set; } = 10001;
}

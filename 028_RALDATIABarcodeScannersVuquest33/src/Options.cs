/*
 * Settings for the Vuquest3310 scanner, extending BarcodeScannerOptions; each property is read and
 * written as an XML attribute.
 */
using RALDATIA.Devices.Common.Devices;
using System.Xml.Serialization;

namespace RALDATIA.BarcodeScanners.Vuquest3310;

public class Options : BarcodeScannerOptions
{
    [XmlAttribute]
    public string PortName { get; set; } = "COM1";

    /// <summary>
    /// All timing values are in milliseconds; an absent attribute keeps the 1000 default.
    /// </summary>
    [XmlAttribute]
    public int TriggerTimeoutMsec { get; set; } = 1000;

    [XmlAttribute]
    public int RereadTimeoutMsec { get; set; } = 1000;

    [XmlAttribute]
    public int CheckTimeoutMsec { get; set; } = 1000;

    [XmlAttribute]
    public int ReenableDelayMsec { get; set; } = 1000;
}

/*
 * Connection settings for the ZVT terminal, read from XML attributes; TransportType defaults to
 * Serial, serial fields default to 9600 baud, two stop bits and no parity, and IpPort defaults to
 * 5577.
 */
using System.IO.Ports;
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.PaymentTerminal.ZVT;

public class Options : PaymentTerminalOptions
{
    /// <summary>
    /// Имя порта (com3,com4 и т.п.)
    /// </summary>
    [XmlAttribute] public string PortName { get; set; }

    [XmlAttribute] public string PortCaptionMask { get; set; }

    [XmlAttribute] public string IpAddress { get; set; }

    /// <summary>
    /// Has no initializer, so it stays zero unless set.
    /// </summary>
    [XmlAttribute] public int MasterTimeOutSec { get; set; }

    [XmlAttribute] public TransportType TransportType { get; set; } = TransportType.Serial;
    [XmlAttribute] public int BaudRate { get; set; } = 9600;
    [XmlAttribute] public StopBits StopBits { get; set; } = StopBits.Two;
    [XmlAttribute] public Parity Parity { get; set; } = Parity.None;
    [XmlAttribute] public int IpPort { get; set; } = 5577;
}

/*
 * Reader settings stored as XML attributes: the COM port name and the controller address, which
 * defaults to 2.
 */
using System.Xml.Serialization;

using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.RfidReaders.ZGuard;

public class Options : RfidReaderOptions
{
    /// <summary>
    /// ZGuardReader searches every serial port when this is null, empty or "Auto".
    /// </summary>
    [XmlAttribute]
    public string PortName { get; set; }

    /// <summary>
    /// Адрес контроллера для опроса
    /// </summary>
    [XmlAttribute]
    public byte Address { get; set; } = 2;
}

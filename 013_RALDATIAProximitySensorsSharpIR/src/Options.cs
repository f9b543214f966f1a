/*
 * XML-attribute settings for the infrared sensor: the serial port name, a port caption mask, and
 * the sensor model, which picks the presence threshold and configuration payload.
 */
using System.Xml.Serialization;

using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.ProximitySensors.SharpIR;

public class Options : ProximitySensorOptions
{
    [XmlAttribute]
    public string PortName { get; set; }

    [XmlAttribute]
    public string PortCaptionMask { get; set; }

    [XmlAttribute]
    public SensorType SensorType { get; set; } = SensorType.GP2Y0A02YK0F;
}

public enum SensorType
{
    GP2Y0A02YK0F,
    GP2Y0A21YK,
    GP2Y0A710K0F,
    GP2YA41SK0F
}

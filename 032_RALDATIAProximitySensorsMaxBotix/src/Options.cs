/*
 * XML-serialized settings for the MaxBotix sensor, naming the serial port and the distance
 * threshold.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.ProximitySensors.MaxBotix;

public class Options : ProximitySensorOptions
{
   [XmlAttribute]
   public string PortName { get; set; }

   [XmlAttribute]
   public string PortCaptionMask { get; set; }

   /// <summary>
   /// Readings less than or equal to this value count as an object nearby.
   /// </summary>
   [XmlAttribute]
   public int CheckDistance { get; set; } = 2000;
}

using System.Xml.Serialization;

namespace RALDATIA.Monitors.Generic
{
    /// <summary>
    /// The attached monitor this device drives, found again by its device instance id.
    /// </summary>
    public class Options
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DeviceInstanceId { get; set; }
    }
}

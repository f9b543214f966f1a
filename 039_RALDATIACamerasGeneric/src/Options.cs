/*
 * Holds camera settings: Name, an XML attribute, filters video devices by substring.
 */
using System.Xml.Serialization;

namespace RALDATIA.Cameras.Generic
{
    public class Options
    {
        [XmlAttribute] public string Name { get; set; }
    }
}

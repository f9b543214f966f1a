/*
 * XML-serialized description of one device instance, with Id, InstanceName and Type as attributes
 * and any unmatched child element kept as Options.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace RALDATIA.Devices.Shared;

public class DeviceConfiguration
{
    [XmlAttribute]
    public Guid Id { get; set; }
    
    [XmlAttribute]
    public string InstanceName { get; set; }

    [XmlAttribute]
    public string Type { get; set; }
    
    [XmlAnyElement]
    public XElement Options { get; set; }
}

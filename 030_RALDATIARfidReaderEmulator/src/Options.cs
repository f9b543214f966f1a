/*
 * XML settings for the emulator: the code it reports and its auto-read delay.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.RfidReader.Emulator;

public class Options : RfidReaderOptions
{
    [XmlAttribute]
    public string Value { get; set; }
    
    // ms
    [XmlAttribute]
    public int ReadDelayMs { get; set; } = 0;
}

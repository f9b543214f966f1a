/*
 * XML display setting: number of supported text lines, default five.
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices;

public class LedDisplayOptions
{
    [XmlAttribute] public int SupportedLines { get; set; } = 5;
}

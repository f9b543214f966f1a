/*
 * Holds the emulator's configured weight in kilograms, serialized as an XML attribute.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.WeighingTerminals.Emulator;

public class Options : WeighingTerminalOptions
{
	[XmlAttribute]
	public int WeightKg { get; set; } = 5000;
}

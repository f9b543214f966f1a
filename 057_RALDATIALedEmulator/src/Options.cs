/*
 * Emulator settings serialized as XML attributes; PortsCount stays 8 when the attribute is absent.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Led.Emulator
{
	public class Options : LedOptions
	{
		[XmlAttribute]
		public int PortsCount { get; set; } = 8;
	}
}

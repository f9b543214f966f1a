/*
 * Adds an XML-serialized operation delay, ten seconds by default, to the terminal options.
 */
using RALDATIA.Devices.Common.Devices;
using System.Xml.Serialization;

namespace RALDATIA.PaymentTerminals.Emulator
{
	public class Options : PaymentTerminalOptions
	{
		[XmlAttribute]
		public int OperationDelaySec { get; set; } = 10;
	}
}

/*
 * XML-attribute settings for the PC/SC reader: an optional reader-name filter, plus the read retry
 * window and the pause before each try, both in milliseconds.
 */
using RALDATIA.Devices.Common.Devices;
using System.Xml.Serialization;

namespace RALDATIA.RfidReaders.PCSC
{
	public class Options : RfidReaderOptions
	{
		[XmlAttribute]
		public string ReaderName { get; set; }

		[XmlAttribute]
		public int TryReadMs { get; set; } = 500;

		[XmlAttribute]
		public int TryReadIntervalMs { get; set; } = 200;
	}
}

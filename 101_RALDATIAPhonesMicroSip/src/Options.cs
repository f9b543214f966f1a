/*
 * XML-attribute options holding the MicroSIP executable path and whether to adjust MicroSIP's ini,
 * which is on by default.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Phones.MicroSip
{
	public class Options : PhoneOptions
	{
		[XmlAttribute]
		public string AppPath { get; set; }

		[XmlAttribute]
		public bool ConfigMicroSip { get; set; } = true;
	}
}

/*
 * XML-attribute settings for a phone: whether DTMF capture is enabled and which ports it leaves
 * out.
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    public class PhoneOptions
    {
        [XmlAttribute]
        public bool CaptureDtmf { get; set; }

        /// <summary>
        /// A comma-separated list of short port numbers, such as "5,7", that is passed to the
        /// capture check.
        /// </summary>
        [XmlAttribute]
        public string CaptureDtmfExcludedPorts { get; set; }
    }
}

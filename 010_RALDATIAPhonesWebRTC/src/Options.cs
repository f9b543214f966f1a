/*
 * Describes the settings for a WebRTC phone: an account URI and credentials, a server, and STUN
 * and TURN addresses with TURN credentials, added to the inherited phone options.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Phones.WebRTC
{
    public class Options : PhoneOptions
    {
        /// <summary>
        /// XmlAttribute makes XmlSerializer write each of these properties as an attribute of the
        /// options element, not as a child element.
        /// </summary>
        [XmlAttribute]
        public string Uri { get; set; }

        [XmlAttribute]
        public string UserName { get; set; }

        [XmlAttribute]
        public string UserPass { get; set; }

        [XmlAttribute]
        public string Server { get; set; }

        [XmlAttribute]
        public string StunServer { get; set; }

        [XmlAttribute]
        public string TurnServer { get; set; }

        [XmlAttribute]
        public string TurnUsername { get; set; }

        [XmlAttribute]
        public string TurnPassword { get; set; }
    }
}

/*
 * XML-configured connection settings: the device's IP address and the credentials entry that holds
 * its password.
 */
using System;
using System.Xml.Serialization;

namespace RALDATIA.InputOutput.Shelly.Generic
{
    public class Options
    {
        [XmlAttribute]
        public string? IpAddress { get; set; }

        [XmlAttribute]
        public Guid CredentialsId { get; set; }
    }
}

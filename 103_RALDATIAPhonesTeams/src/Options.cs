/*
 * Extends phone options with a credential Guid stored as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace RALDATIA.Phones.Teams
{
    public class Options : Devices.Common.Devices.PhoneOptions
    {
        [XmlAttribute]
        public Guid CredentialId { get; set; }
    }
}

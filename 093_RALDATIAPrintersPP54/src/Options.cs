/*
 * Holds the PP54 settings read from XML. The connection target is stored as attributes, and
 * repeated TicketLogo and Font elements list files to upload into numbered device slots.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Printers.PP54
{
    public class Options : PrinterOptions
    {
        [XmlAttribute]
        public string UsbPortCompleteName { get; set; }

        [XmlAttribute]
        public string IpAddress { get; set; }

        /// <summary>
        /// Zero means unset, and PP54 then uses port 9100.
        /// </summary>
        [XmlAttribute]
        public uint IpPort { get; set; }

        /// <summary>
        /// Initialized empty so that PP54's upload loops run zero times when no elements are
        /// present.
        /// </summary>
        [XmlElement("TicketLogo")]
        public List<FileObject> TicketLogos { get; set; } = new List<FileObject>();

        [XmlElement("Font")]
        public List<FileObject> Fonts { get; set; } = new List<FileObject>();

        [XmlAttribute]
        public string LayoutFilePath { get; set; }

        [XmlAttribute]
        public bool ResetAtStart { get; set; }

    }

    public class FileObject
    {
        [XmlAttribute]
        public int ObjectNumber { get; set; }

        [XmlAttribute]
        public string FilePath { get; set; }
    }
}

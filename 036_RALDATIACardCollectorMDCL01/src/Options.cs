using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.CardCollector.MDCL01
{
    public class Options : CardCollectorOptions
    {
        /// <summary>
        /// Port name. Must be set for work or <see cref="PortCaptionMask"/>.
        /// </summary>
        [XmlAttribute] public string PortName { get; set; }

        /// <summary>
        /// Port caption mask.
        /// </summary>
        [XmlAttribute]
        public string PortCaptionMask { get; set; }

        /// <summary>
        /// Delay after operation in ms. Default is 1500 ms.
        /// </summary>
        [XmlAttribute] public int AfterOperationDelay { get; set; } = 1500;
    }
}

using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    [XmlRoot(ElementName = "Options")]
    public class CardDispenserOptions
    {
        /// <summary>
        /// Get/set R/W device name.
        /// </summary>
        [XmlAttribute]
        public string ReaderName { get; set; }
        
        /// <summary>
        /// Seconds to wait to take card out. If exceeded, card will be taken IN.
        /// </summary>
        [XmlAttribute]
        public int WaitToTakeOutSeconds { get; set; } = 30;

        /// <summary>
        /// Poll interval when waiting for the customer to take the card out.
        /// </summary>
        [XmlAttribute]
        public int WaitToTakeOutPollIntervalMs { get; set; } = 300;
    }
}

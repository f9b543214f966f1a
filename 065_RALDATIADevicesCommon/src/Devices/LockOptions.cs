/*
 * XML lock settings: a DTMF unlock PIN (unset disables DTMF), the port it opens (default 1), and
 * the time passed to the timed unlock (default 1000).
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    public class LockOptions
    {
        [XmlAttribute]
        public string UnlockPin { get; set; }

        [XmlAttribute]
        public int UnlockByPinPort { get; set; } = 1;

        [XmlAttribute]
        public int UnlockByPinTime { get; set; } = 1000;
    }
}

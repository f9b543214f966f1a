/*
 * XML-serialized emulator settings; the PowerRealMonitors attribute makes power calls also go to
 * WindowsMonitorHelper.
 */
using System.Xml.Serialization;

namespace RALDATIA.Monitors.Emulator
{
    public class Options
    {
        [XmlAttribute]
        public bool PowerRealMonitors { get; set; }
    }
}

using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using System.Xml.Serialization;

namespace RALDATIA.CardCollector.Emulator;

/// <summary>
/// Emulator settings as XML attributes: the card number every read returns and the auto-insert
/// interval.
/// </summary>
public class Options : CardCollectorOptions
{
    [XmlAttribute]
    public string CardNumber { get; set; }

    [XmlAttribute]
    public int ReadDelayMs { get; set; } = 5_000;
}

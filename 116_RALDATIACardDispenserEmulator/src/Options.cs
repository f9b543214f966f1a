/*
 * Emulator settings serialized as XML attributes: the card number each give-out returns and the
 * number of seconds it waits first.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.CardDispenser.Emulator;

public class Options : CardDispenserOptions
{
    [XmlAttribute]
    public string CardNumber { get; set; } = "012345";

    [XmlAttribute]
    public int DelayToTakeOutSeconds { get; set; } = 5;
}

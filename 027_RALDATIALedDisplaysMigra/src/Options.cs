/*
 * Holds the Migra display's settings for XML serialization: host, port (default 10001) and the
 * device address for each line.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.LedDisplays.Migra;

public class Options : LedDisplayOptions
{
    [XmlAttribute]
    public string IpAddress { get; set; } = null!;

    [XmlAttribute]
    public int IpPort { get; set; } = 10001;

    [XmlIgnore]
    public int[] LinesAddresses { get; set; } = [];

    [XmlAttribute("LinesAddresses")]
    public string? LinesAddressesString
    {
        get => LinesAddresses != null ? string.Join(",", LinesAddresses) : null;
        // The addresses are stored as one comma-separated attribute; for example, "1,2,3" parses
        // to [1, 2, 3]. Null or empty gives an empty array, and a non-numeric entry makes
        // int.Parse throw.
        set => LinesAddresses = !string.IsNullOrEmpty(value) ? value.Split(',').Select(int.Parse).ToArray() : [];
    }
}

using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices;

public class PaymentTerminalOptions
{
    /// <summary>
    /// The terminal's id on the platform, for its receipt numbers and reports.
    /// </summary>
    [XmlAttribute]
    public string TerminalId { get; set; }
}

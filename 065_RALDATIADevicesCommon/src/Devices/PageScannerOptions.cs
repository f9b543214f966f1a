using System.Xml.Serialization;
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
/// Scan settings used where a scan request leaves them out.
/// </summary>
public class PageScannerOptions
{
    [XmlAttribute]
    public bool Duplex { get; set; }

    [XmlAttribute]
    public int Dpi { get; set; } = 300;

    [XmlAttribute]
    public PageScanColorMode ColorMode { get; set; } = PageScanColorMode.Color;

    [XmlAttribute]
    public PageScanAfterAction AfterScan { get; set; } = PageScanAfterAction.None;

    [XmlAttribute]
    public int ScanTimeoutMs { get; set; } = 30_000;

    [XmlAttribute]
    public int JpegQuality { get; set; } = 90;
}

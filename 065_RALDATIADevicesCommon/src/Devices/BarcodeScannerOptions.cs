using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
///     Base options for barcode scanners
/// </summary>
[XmlRoot("Options")]
public class BarcodeScannerOptions
{
    /// <summary>
    ///     Enable scanner on initialization
    /// </summary>
    [XmlAttribute]
    public bool StartEnabled { get; set; }

    /// <summary>
    ///     Read barcode timeout
    /// </summary>
    [XmlAttribute]
    public int ReadBarcodeTimeoutMsec { get; set; } = 10000;
}

using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.DocumentScanners.Lorbevel;

/// <summary>
/// Scanner settings serialized as XML attributes. Text recognition and validation default to on;
/// saving the visible image defaults to off unless set.
/// </summary>
public class Options : DocumentScannerOptions
{
    /// <summary>
    /// Enable Optical Character Recognition for the Machine-Readable
    /// </summary>
    [XmlAttribute]
    public bool MrzOcr { get; set; } = true;

    /// <summary>
    /// Validate document using Lorbevel
    /// </summary>
    [XmlAttribute]
    public bool ValidateDocument { get; set; } = true;

    /// <summary>
    /// Instruct the scanner to save the visible image of the document
    /// </summary>
    [XmlAttribute]
    public bool SaveVisibleImage { get; set; }
}

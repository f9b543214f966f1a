/*
 * Configures the emulated scanner with an image file for each page side and a simulated scan
 * delay, all stored as XML attributes.
 */
using System;
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.PageScanner.Emulator;

public class Options : PageScannerOptions
{
    [XmlAttribute]
    public String FrontImagePath { get; set; }
    [XmlAttribute]
    public String BackImagePath { get; set; }
    [XmlAttribute]
    public Int32 ScanDurationMs { get; set; } = 1000;
}

/*
 * Emulated printer settings stored as XML attributes; Width doubles as the auto-scale target width
 * when printing.
 */
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Printers.Emulator
{
    public class Options : PrinterOptions
    {
        [XmlAttribute]
        public int Width { get; set; } = 1600;
        [XmlAttribute]
        public int Height { get; set; } = 3200;
        [XmlAttribute]
        public bool UseDispenserForPrinting { get; set; }
    }
}

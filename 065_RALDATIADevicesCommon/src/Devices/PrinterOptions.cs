/*
 * XML-attribute settings for a printer: width and height limits, scaling, print timeout, target
 * printer name and diagnostic switches.
 */
using System;
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    public class PrinterOptions
    {
        /// <summary>
        /// Zero or negative means the width is taken from the driver, or the 1000 px default.
        /// </summary>
        [XmlAttribute]
        public int MaxWidth { get; set; }

        /// <summary>
        /// The XML form of PrintTimeout. Setting 45 gives a 45 s TimeSpan, and reading truncates
        /// any fractional seconds.
        /// </summary>
        [XmlAttribute]
        public int PrintTimeoutSec
        {
            get => (int) PrintTimeout.TotalSeconds;
            set => PrintTimeout = TimeSpan.FromSeconds(value);
        }

        [XmlIgnore]
        public TimeSpan PrintTimeout { get; set; } = new TimeSpan(0, 0, 0, 20);

        [XmlAttribute]
        public string PrinterName { get; set; }

        [XmlAttribute]
        public bool SavePrintedImage { get; set; }

        /// <summary>
        /// Used only when AutoScale is off. Values within 0.01 of 1 are treated as no scaling.
        /// </summary>
        [XmlAttribute]
        public double Scale { get; set; } = 1d;

        [XmlAttribute]
        public bool AutoScale { get; set; }

        [XmlAttribute]
        public bool LogExtraInfo { get; set; }

        /// <summary>
        /// The minimum image height in pixels. Shorter images are rejected before printing.
        /// </summary>
        [XmlAttribute]
        public int MinHeight { get; set; } = 10;
    }
}

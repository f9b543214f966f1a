using System.Xml.Serialization;
using Custom.ChameleonCSharpWrapperE;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.PageScanners.Custom.Generic
{
    /// <summary>
    /// Settings read from XML attributes. Defaults leave every optional processing step off.
    /// </summary>
    public class Options : PageScannerOptions
    {
        /// <summary>
        /// Serial number of the scanner to open.
        /// </summary>
        [XmlAttribute]
        public string? SerialNumber { get; set; }

        /// <summary>
        /// Enables the library crop/deskew function. When enabled, the images are delivered cropped and deskewed.
        /// </summary>
        [XmlAttribute]
        public bool CropDeskew { get; set; } = false;

        /// <summary>
        /// Rotates the images by 180 degrees.
        /// </summary>
        [XmlAttribute]
        public bool Rotate180 { get; set; } = false;

        /// <summary>
        /// Enables the scanner's hardware skew correction.
        /// </summary>
        [XmlAttribute]
        public bool HardwareDeskew { get; set; } = false;

        /// <summary>
        /// Double page (double feed) detection option.
        /// </summary>
        [XmlAttribute]
        public DoubleSheetDetectOpt DoubleSheetDetection { get; set; } = DoubleSheetDetectOpt.CU_DETECTION_OFF;

        /// <summary>
        /// Interval in milliseconds for checking the scanner status.
        /// </summary>
        [XmlAttribute]
        public int StatusPollIntervalMs { get; set; } = 250;

        /// <summary>
        /// SDK log verbosity.
        /// </summary>
        [XmlAttribute]
        public eCuLogVerbosity LibraryLogVerbosity { get; set; } = eCuLogVerbosity.INFO;
    }
}

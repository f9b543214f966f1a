using System;
using System.Text;
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{

    /// <summary>
    /// Immutable scan settings. All values are set once in the constructor and converted to the
    /// native layout on demand.
    /// </summary>
    public class ScanParameters : BaseChameleonInputOutput<ScanParametersStruct>
    {

        /// <summary>
        /// Holds a ScanSide despite the "Size" in its name. It is sent to the driver as the wanted
        /// scan side.
        /// </summary>
        public ScanSide WantedScanSize { get; private set; }
        /// <summary>Image resolution </summary>
        public ImageResolution Resolution { get; private set; }
        /// <summary>Color depth type </summary>
        public ImageColorDepthType ColorDepthType { get; private set; }
        /// <summary>Image format </summary>
        public ImageFileFormat Format { get; private set; }
        /// <summary>Jpeg compression quality, from 10% to 100% </summary>
        public uint JpegQuality { get; private set; }
        /// <summary>Image cropping and deskewing </summary>
        public bool CropDeskewing { get; private set; }
        /// <summary>Hardware deskewing </summary>
        public bool HardwareDeskewing { get; private set; }
        /// <summary>Paper standing status after scan completion </summary>
        public FormStanding FormStandingAfterScan { get; private set; }
        /// <summary>Double sheet detection option</summary>
        public DoubleSheetDetectOpt DoubleSheetDetection { get; private set; }
        /// <summary>Held back detect option </summary>
        public PaperHeldBackDetectionOpt HeldBackDetectionOpt { get; private set; }
        /// <summary>Brightness level, from -128 to +127 </summary>
        public int Brightness { get; private set; }
        /// <summary>Image caching parameter</summary>
        public bool KeepLastImageInMemory { get; private set; }
        /// <summary>Attempts that the device will execute to eject the paper if the previous insertion failed. 0 = attempts disabled, 255 = infinite retries.
        /// If the insertion fails the system will return SSA_ERR_CANNOT_SCAN_BAD_STANDING_STATUS. Default 5.</summary>
        public byte RetryMovementBeforeStartScan { get; private set; }
        /// <summary>Enable Skew check during scan</summary>
        public bool PaperSkewDetection { get; private set; }
        /// <summary>HW level calibration. 0 = enabled, 1 = disabled - Default 0</summary>
        public bool DisableCalibrationCorrection { get; private set; }
        /// <summary>
        /// A raw byte rather than a bool. ToStructEquivalent passes it through Convert.ToByte
        /// unchanged, so any value from 0 to 255 reaches the driver.
        /// </summary>
        public byte TicketPresenceInputSensorFilter { get; private set; }

        /// <summary>
        /// Initializes parameters for ScanPaperSides()
        /// </summary>
        /// <param name="wantedScanSize">Wanted Scan Size</param>
        /// <param name="resolution">Image resolution</param>
        /// <param name="colorDepthType">Color depth type</param>
        /// <param name="format">Image format</param>
        /// <param name="jpegQuality">Jpeg compression quality, from 10 to 100</param>
        /// <param name="cropDeskewing">Deskewing the images</param>
        /// <param name="hardwareDeskewing">Hardware deskewing</param>
        /// <param name="formStandingAfterScan">Paper standing after scan completion</param>
        /// <param name="doubleSheetDetection">Double sheet detection option</param>
        /// <param name="heldBackDetectionOpt">Held back detect option. Warning: Setting to Capability is only available when scanner does not have the CCG device.</param>
        /// <param name="brightness">Brightness level, from -128 to +127</param>
        /// <param name="keepLastImageInMemory">True to keep the last scanned image in memory. 
        /// In order to reduce RAM usage you should set this parameter to false.</param>
        /// <param name="retryMovementBeforeStartScan">Attempts that the device will execute to eject the paper if the previous insertion failed. 0 = attempts disabled, 
        /// 255 = infinite retries. If the insertion fails the system will return SSA_ERR_CANNOT_SCAN_BAD_STANDING_STATUS. Default 5.</param>
        /// <param name="paperSkewDetection">Enable Skew check during scan</param>
        /// <param name="disableCalibrationCorrection">HW level calibration. 0 = enabled, 1 = disabled - Default 0</param>
        /// <param name="ticketPresenceInputSensorFilter">Enable / Disable Ticket Presence Sensor Check. Values can be 0 = Enabled, 1 = Disabled. Default = 0 </param>
        public ScanParameters(ScanSide wantedScanSize, ImageResolution resolution, ImageColorDepthType colorDepthType, ImageFileFormat format,
            uint jpegQuality, bool cropDeskewing, bool hardwareDeskewing, FormStanding formStandingAfterScan,
            DoubleSheetDetectOpt doubleSheetDetection, PaperHeldBackDetectionOpt heldBackDetectionOpt, int brightness, bool keepLastImageInMemory,
            byte retryMovementBeforeStartScan, bool paperSkewDetection, bool disableCalibrationCorrection, byte ticketPresenceInputSensorFilter = 0)
        {
            // No range checks are done here. JpegQuality and Brightness are stored exactly as
            // given, and any limit is left to the driver.
            this.WantedScanSize = wantedScanSize;
            this.Resolution = resolution;
            this.ColorDepthType = colorDepthType;
            this.Format = format;
            this.JpegQuality = jpegQuality;
            this.CropDeskewing = cropDeskewing;
            this.HardwareDeskewing = hardwareDeskewing;
            this.FormStandingAfterScan = formStandingAfterScan;
            this.DoubleSheetDetection = doubleSheetDetection;
            this.HeldBackDetectionOpt = heldBackDetectionOpt;
            this.Brightness = brightness;
            this.KeepLastImageInMemory = keepLastImageInMemory;
            this.RetryMovementBeforeStartScan = retryMovementBeforeStartScan;
            this.PaperSkewDetection = paperSkewDetection;
            this.DisableCalibrationCorrection = disableCalibrationCorrection;
            this.TicketPresenceInputSensorFilter = ticketPresenceInputSensorFilter;
        }

        /// <summary>
        /// The form with the newer library's options. Those options have no field in the native
        /// structure; the rest take the defaults documented above (brightness 0, last image kept
        /// in memory, 5 retries).
        /// </summary>
        public ScanParameters(ScanSide wantedScanSize, ImageResolution resolution, ImageColorDepthType colorDepthType, ImageFileFormat format,
            uint jpegQuality, bool cropDeskewing, bool hardwareDeskewing, FormStanding formStandingAfterScan,
            DoubleSheetDetectOpt doubleSheetDetection, PaperHeldBackDetectionOpt heldBackDetectionOpt, uint DocumentTrailingEdgeDetectOpt,
            bool JpegLongQuality, int Contrast, bool ColorNoiseReduction, bool DestinationLocationIsLocalFolder, int Saturation)
            : this(wantedScanSize, resolution, colorDepthType, format, jpegQuality, cropDeskewing, hardwareDeskewing, formStandingAfterScan,
                  doubleSheetDetection, heldBackDetectionOpt, 0, true, 5, false, false)
        {
        }

        /// <summary>
        /// Each enum is narrowed to the width of its native field. For example, Resolution goes to
        /// a uint but Format to a byte, so an enum value above 255 would be truncated for the byte
        /// fields.
        /// </summary>
        internal override ScanParametersStruct ToStructEquivalent()
        {
            var scanParameters = new ScanParametersStruct
            {
                wantedScanSide = (byte)WantedScanSize,
                dwResolution = (uint)Resolution,
                imageColorDepth = (ushort)ColorDepthType,
                imageOutFormat = (byte)Format,
                dwJpgQuality = JpegQuality,
                bCropDeskewing = Convert.ToInt32(CropDeskewing),
                bHardwareDeskewing = Convert.ToInt32(HardwareDeskewing),
                formStandingAfterScan = (byte)FormStandingAfterScan,
                doubleSheetDetection = (uint)DoubleSheetDetection,
                paperHeldBackDetection = (uint)HeldBackDetectionOpt,
                nBrightness = Brightness,
                bKeepLastImageInMemory = Convert.ToInt32(KeepLastImageInMemory),
                nRetryMovementBeforeStartScan = RetryMovementBeforeStartScan,
                bPaperSkewDetection = Convert.ToByte(PaperSkewDetection),
                bDisableCalibrationCorrection = Convert.ToByte(DisableCalibrationCorrection),
                bTicketPresenceInputSensorFilter = Convert.ToByte(TicketPresenceInputSensorFilter)
            };
            return scanParameters;
        }

        /// <summary>
        /// CropDeskewing and TicketPresenceInputSensorFilter are not printed, so this text does not
        /// show every value that is sent.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine($"WantedScanSize = {WantedScanSize}");
            builder.AppendLine($"Resolution = {Resolution}");
            builder.AppendLine($"ColorDepthType = {ColorDepthType}");
            builder.AppendLine($"Format = {Format}");
            builder.AppendLine($"JpegQuality = {JpegQuality}");
            builder.AppendLine($"HardwareDeskewing = {HardwareDeskewing}");
            builder.AppendLine($"FormStandingAfterScan = {FormStandingAfterScan}");
            builder.AppendLine($"DoubleSheetDetection = {DoubleSheetDetection}");
            builder.AppendLine($"HeldBackDetectionOpt = {HeldBackDetectionOpt}");
            builder.AppendLine($"Brightness = {Brightness}");
            builder.AppendLine($"KeepLastImageInMemory = {KeepLastImageInMemory}");
            builder.AppendLine($"RetryMovementBeforeStartScan = {RetryMovementBeforeStartScan}");
            builder.AppendLine($"PaperSkewDetection = {PaperSkewDetection}");
            builder.AppendLine($"DisableCalibrationCorrection = {DisableCalibrationCorrection}");

            return builder.ToString();
        }
    }

}

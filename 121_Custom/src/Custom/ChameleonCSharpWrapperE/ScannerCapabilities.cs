using System;
using System.Text;
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Hardware capabilities reported by the device. Byte flags become true when nonzero.
    /// </summary>
    public class ScannerCapabilities : BaseChameleonInputOutput<ScannerCapabilitiesStruct>
    {
        /// <summary>Maximum paper size supported by the scanner</summary>
        public eScannerType PaperMaxSize { get; private set; }
        /// <summary>Whether the scanner has a double sheet sensor</summary>
        public bool DoubleSheetSensor { get; private set; }
        /// <summary>Whether the scanner supports paper held back control</summary>
        public bool PaperHeldBackCap { get; private set; }
       /// <summary>Whether the device has a cover open sensor</summary>
        public bool CoverOpenSensor { get; private set; }
        /// <summary>Whether the scanner has a photosensor above the paper glass</summary>
        public bool CisUp { get; private set; }
        /// <summary>Whether the scanner has a photosensor below the paper glass</summary>
        public bool CisDown { get; private set; }
        /// <summary>Whether the scanner has two motors on the transport plate</summary>
        public bool DoubleMotor { get; private set; }
        /// <summary>Whether the scanner has a MICR optomag reader</summary>
        public bool MICRDataCMC7Reader { get; private set; }
        /// <summary>Whether the scanner has a led bar</summary>
        public bool LedBarPresent { get; private set; }
        /// <summary>Whether the bar light is in color</summary>
        public bool RGBLedBar { get; private set; }
        /// <summary>Whether the scanner supports hardware deskewing</summary>
        public bool HardwareDeskewingSupported { get; private set; }
        /// <summary>Whether the scanner supports skew detection </summary>
        public bool SkewDetectSupported { get; private set; }
        /// <summary>Scanner model</summary>
        public eDeviceModel ScannerModel { get; private set; }
        /// <summary>Void printer maximum dots width</summary>
        public ushort VoidPrinterWidthDots { get; private set; }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine($"Paper Max Size = {PaperMaxSize}");
            stringBuilder.AppendLine($"DoubleSheetSensor = {DoubleSheetSensor}");
            stringBuilder.AppendLine($"PaperHeldBackCap = {PaperHeldBackCap}");
            stringBuilder.AppendLine($"CoverOpenSensor = {CoverOpenSensor}");
            stringBuilder.AppendLine($"CisUp = {CisUp}");
            stringBuilder.AppendLine($"CisDown = {CisDown}");
            stringBuilder.AppendLine($"DoubleMotor = {DoubleMotor}");
            stringBuilder.AppendLine($"MICRDataCMC7Reader = {MICRDataCMC7Reader}");
            stringBuilder.AppendLine($"LedBarPresent = {LedBarPresent}");
            stringBuilder.AppendLine($"RGBLedBar = {RGBLedBar}");
            stringBuilder.AppendLine($"HardwareDeskewingSupported = {HardwareDeskewingSupported}");
            stringBuilder.AppendLine($"SkewDetectSupported = {SkewDetectSupported}");
            stringBuilder.AppendLine($"ScannerModel = {ScannerModel}");
            stringBuilder.AppendLine($"VoidPrinterWidthDots = {VoidPrinterWidthDots}");

            return stringBuilder.ToString();
        }

        internal override void FillWithStructEquivalent(in ScannerCapabilitiesStruct structEquivalent)
        {
            // PaperMaxSize is cast to eScannerType, so its printed name comes from the scanner
            // type list and not from a paper size list.
            PaperMaxSize = (eScannerType)structEquivalent.PaperMaxSize;
            DoubleSheetSensor = structEquivalent.bDoubleSheetSensor != 0;
            PaperHeldBackCap = structEquivalent.bPaperHeldBackCap != 0;
            CoverOpenSensor = structEquivalent.bCoverOpenSensor != 0;
            CisUp = structEquivalent.bCisUp != 0;
            CisDown = structEquivalent.bCisDown != 0;
            DoubleMotor = structEquivalent.bDoubleMotor != 0;
            MICRDataCMC7Reader = structEquivalent.bMICRDataCMC7Reader != 0;
            LedBarPresent = structEquivalent.bLedBarPresent != 0;
            RGBLedBar = structEquivalent.bRGBLedBar != 0;
            HardwareDeskewingSupported = structEquivalent.bHardwareDeskewingSupported != 0;
            SkewDetectSupported = structEquivalent.bSkewDetectSupported != 0;
            ScannerModel = (eDeviceModel)structEquivalent.ScannerModel;
            VoidPrinterWidthDots = structEquivalent.voidPrinterWidthDots;
        }
    }
   
}

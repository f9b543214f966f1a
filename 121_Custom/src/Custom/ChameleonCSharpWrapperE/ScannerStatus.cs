/*
 * Turns a native scanner status snapshot into managed properties. The eleven sensor fields are
 * cast to SensorStatus, and each of the sixteen flag fields becomes a bool that is true for any
 * nonzero native value. ToString lists all 27 properties.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class ScannerStatus : BaseChameleonInputOutput<ScannerStatusStruct>
    {
        /// <summary>
        /// The properties are declared in the same order as the bits of FileMapSensorsMask, from
        /// SensorInputRightRight at 0x0001 up to PaperRemoved at 0x04000000. ScannerCoverOpen sits
        /// at the place of WarningDeviceInterfaceOpen. The mask's WarningCleanRecommended bit has
        /// no property here.
        /// </summary>
        public SensorStatus SensorInputRightRight { get; private set; }
        public SensorStatus SensorInputCenterRight { get; private set; }
        public SensorStatus SensorInputCenterLeft { get; private set; }
        public SensorStatus SensorInputLeftLeft { get; private set; }
        public SensorStatus SensorInternalInputLeft { get; private set; }
        public SensorStatus SensorInternalInputRight { get; private set; }
        public SensorStatus SensorOutputRightRight { get; private set; }
        public SensorStatus SensorOutputCenterRight { get; private set; }
        public SensorStatus SensorOutputCenterLeft { get; private set; }
        public SensorStatus SensorOutputLeftLeft { get; private set; }
        /// <summary>
        /// From here on, the bools other than SensorVoidPrintHead come from native fields compared
        /// with != 0.
        /// </summary>
        public bool DoubleSheet { get; private set; }
        public bool ScanCanceled { get; private set; }
        public bool ScanInProgress { get; private set; }
        public bool LoadingPaper { get; private set; }
        public bool ScannerCoverOpen { get; private set; }
        public bool PaperJam { get; private set; }
        public bool JAMPaperHeldBack { get; private set; }
        public bool MotorOn { get; private set; }
        public bool TicketOnEnterCenter { get; private set; }
        public bool TicketOnEnterA4 { get; private set; }
        public bool TicketLoaded { get; private set; }
        public bool TicketOnExit { get; private set; }
        /// <summary>
        /// The only SensorStatus value placed among the bools. Its position matches the
        /// SensorVoidPrintHead bit, 0x00400000, in FileMapSensorsMask.
        /// </summary>
        public SensorStatus SensorVoidPrintHead { get; private set; }
        public bool PrintHeadReady { get; private set; }
        public bool ExternalCoverOpen { get; private set; }
        public bool SkewDetected { get; private set; }
        public bool PaperRemoved { get; private set; }

        /// <summary>
        /// Each line is "Name value" with a single space and no equals sign, unlike the other
        /// wrappers. It prints 27 lines, one per property, in declaration order.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine($"SensorInputRightRight {SensorInputRightRight}");
            stringBuilder.AppendLine($"SensorInputCenterRight {SensorInputCenterRight}");
            stringBuilder.AppendLine($"SensorInputCenterLeft {SensorInputCenterLeft}");
            stringBuilder.AppendLine($"SensorInputLeftLeft {SensorInputLeftLeft}");
            stringBuilder.AppendLine($"SensorInternalInputLeft {SensorInternalInputLeft}");
            stringBuilder.AppendLine($"SensorInternalInputRight {SensorInternalInputRight}");
            stringBuilder.AppendLine($"SensorOutputRightRight {SensorOutputRightRight}");
            stringBuilder.AppendLine($"SensorOutputCenterRight {SensorOutputCenterRight}");
            stringBuilder.AppendLine($"SensorOutputCenterLeft {SensorOutputCenterLeft}");
            stringBuilder.AppendLine($"SensorOutputLeftLeft {SensorOutputLeftLeft}");
            stringBuilder.AppendLine($"DoubleSheet {DoubleSheet}");
            stringBuilder.AppendLine($"ScanCanceled {ScanCanceled}");
            stringBuilder.AppendLine($"ScanInProgress {ScanInProgress}");
            stringBuilder.AppendLine($"LoadingPaper {LoadingPaper}");
            stringBuilder.AppendLine($"ScannerCoverOpen {ScannerCoverOpen}");
            stringBuilder.AppendLine($"PaperJam {PaperJam}");
            stringBuilder.AppendLine($"JAMPaperHeldBack {JAMPaperHeldBack}");
            stringBuilder.AppendLine($"MotorOn {MotorOn}");
            stringBuilder.AppendLine($"TicketOnEnterCenter {TicketOnEnterCenter}");
            stringBuilder.AppendLine($"TicketOnEnterA4 {TicketOnEnterA4}");
            stringBuilder.AppendLine($"TicketLoaded {TicketLoaded}");
            stringBuilder.AppendLine($"TicketOnExit {TicketOnExit}");
            stringBuilder.AppendLine($"SensorVoidPrintHead {SensorVoidPrintHead}");
            stringBuilder.AppendLine($"PrintHeadReady {PrintHeadReady}");
            stringBuilder.AppendLine($"ExternalCoverOpen {ExternalCoverOpen}");
            stringBuilder.AppendLine($"SkewDetected {SkewDetected}");
            stringBuilder.AppendLine($"PaperRemoved {PaperRemoved}");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The sensor values are cast without a check against SensorStatus, which runs from
        /// NotAvailable at 0 to Unknown at 4. A native 2 becomes PaperAttempsToObstruct, and a
        /// native 7 has no member and prints as 7.
        /// </summary>
        internal override void FillWithStructEquivalent(in ScannerStatusStruct structEquivalent)
        {
            SensorInputRightRight = (SensorStatus)structEquivalent.SensorInputRightRight;
            SensorInputCenterRight = (SensorStatus)structEquivalent.SensorInputCenterRight;
            SensorInputCenterLeft = (SensorStatus)structEquivalent.SensorInputCenterLeft;
            SensorInputLeftLeft = (SensorStatus)structEquivalent.SensorInputLeftLeft;
            SensorInternalInputLeft = (SensorStatus)structEquivalent.SensorInternalInputLeft;
            SensorInternalInputRight = (SensorStatus)structEquivalent.SensorInternalInputRight;
            SensorOutputRightRight = (SensorStatus)structEquivalent.SensorOutputRightRight;
            SensorOutputCenterRight = (SensorStatus)structEquivalent.SensorOutputCenterRight;
            SensorOutputCenterLeft = (SensorStatus)structEquivalent.SensorOutputCenterLeft;
            SensorOutputLeftLeft = (SensorStatus)structEquivalent.SensorOutputLeftLeft;
            // Any nonzero value counts as set, so a native 1 and a native 0xFF both give true and
            // only 0 gives false.
            DoubleSheet = structEquivalent.bDoubleSheet != 0;
            ScanCanceled = structEquivalent.bScanCanceled != 0;
            ScanInProgress = structEquivalent.bScanInProgress != 0;
            LoadingPaper = structEquivalent.bLoadingPaper != 0;
            ScannerCoverOpen = structEquivalent.bScannerCoverOpen != 0;
            PaperJam = structEquivalent.bPaperJam != 0;
            JAMPaperHeldBack = structEquivalent.bJAMPaperHeldBack != 0;
            MotorOn = structEquivalent.bMotorOn != 0;
            TicketOnEnterCenter = structEquivalent.bTicketOnEnterCenter != 0;
            TicketOnEnterA4 = structEquivalent.bTicketOnEnterA4 != 0;
            TicketLoaded = structEquivalent.bTicketLoaded != 0;
            TicketOnExit = structEquivalent.bTicketOnExit != 0;
            // Cast like the other sensors, not compared with zero, so all five SensorStatus states
            // are kept.
            SensorVoidPrintHead = (SensorStatus)structEquivalent.SensorVoidPrintHead;
            PrintHeadReady = structEquivalent.bPrintHeadReady != 0;
            ExternalCoverOpen = structEquivalent.bExternalCoverOpen != 0;
            SkewDetected = structEquivalent.bSkewDetected != 0;
            PaperRemoved = structEquivalent.bPaperRemoved != 0;
        }
    }
}

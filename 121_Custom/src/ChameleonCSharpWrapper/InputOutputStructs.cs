/*
 * Defines managed mirror classes for the native scanner library's structs, each deriving from
 * BaseChameleonInputOutput over its struct type. Input classes (ScanParameters,
 * UltrasonicParameter, CHLoopParams) are built in managed code and turned into a fresh struct by
 * ToStructEquivalent before a native call. Output classes are created empty and then populated by
 * FillWithStructEquivalent from a struct the native side returns. Along the way, booleans become
 * 0/1 integers and back (any nonzero value reads as true), and raw numbers are cast to the
 * wrapper's enums. Properties have private setters, so values change only through a constructor or
 * a fill, and ToString gives a multi-line dump for logging.
 */
using ChameleonCSharpWrapper.Internal;
using System;
using System.Runtime.InteropServices;

namespace ChameleonCSharpWrapper
{
    /// <summary>
    /// Scan settings passed to the native scan call. Every value is fixed by the constructor, and
    /// ToStructEquivalent flattens them into ScanParametersStruct.
    /// </summary>
    public class ScanParameters : BaseChameleonInputOutput<ScanParametersStruct>
    {
        /// <summary>
        /// Sent to native code as a single byte in the wantedScanSide field.
        /// </summary>
        public ScanSide WantedScanSize { get; private set; }
        /// <summary>
        /// Sent as a uint (dwResolution), so the enum's underlying number is what the native side
        /// receives.
        /// </summary>
        public ImageResolution Resolution { get; private set; }
        public ImageColorDepthType ColorDepthType { get; private set; }
        public ImageFileFormat Format { get; private set; }
        /// <summary>
        /// Copied unchanged into dwJpgQuality; no range check is done here, so any uint reaches
        /// native code as given.
        /// </summary>
        public uint JpegQuality { get; private set; }
        public bool CropDeskewing { get; private set; }
        public bool HardwareDeskewing { get; private set; }
        public FormStanding FormStandingAfterScan { get; private set; }
        public DoubleSheetDetectOpt DoubleSheetDetection { get; private set; }
        public PaperHeldBackDetectionOpt HeldBackDetectionOpt { get; private set; }
        /// <summary>
        /// Signed value copied unchanged into nBrightness; it is not clamped or validated in this
        /// class.
        /// </summary>
        public int Brightness { get; private set; }
        public bool KeepLastImageInMemory { get; private set; }
        /// <summary>
        /// Byte copied as is into nRetryMovementBeforeStartScan.
        /// </summary>
        public byte RetryMovementBeforeStartScan { get; private set; }
        public bool PaperSkewDetection { get; private set; }
        /// <summary>
        /// Disables the black level and white shading correction
        /// </summary>
        public bool DisableCalibrationCorrection { get; private set; }
        /// <summary>
        /// Enables a second sensor for ticket detection (e2s only):
        /// 0 = disabled
        /// 1 = enabled without threshold (detects motion but no one is able to set a scan threshold!)
        /// 2 , 3, 4,... = enabled with threshold (the higher the number, the higher the threshold. but it must be adjusted to the loads of damaged paper)
        /// </summary>
        public byte TicketPresenceInputSensorFilter { get; private set; }

        /// <summary>
        /// The only way to set the properties. ticketPresenceInputSensorFilter defaults to 0, which
        /// the property's own comment describes as disabled, so callers that omit it leave the
        /// second sensor off.
        /// </summary>
        public ScanParameters(
            ScanSide wantedScanSize,
            ImageResolution resolution,
            ImageColorDepthType colorDepthType,
            ImageFileFormat format,
            uint jpegQuality,
            bool cropDeskewing,
            bool hardwareDeskewing,
            FormStanding formStandingAfterScan,
            DoubleSheetDetectOpt doubleSheetDetection,
            PaperHeldBackDetectionOpt heldBackDetectionOpt,
            int brightness,
            bool keepLastImageInMemory,
            byte retryMovementBeforeStartScan,
            bool paperSkewDetection,
            bool disableCalibrationCorrection,
            byte ticketPresenceInputSensorFilter = 0)
        {
            WantedScanSize = wantedScanSize;
            Resolution = resolution;
            ColorDepthType = colorDepthType;
            Format = format;
            JpegQuality = jpegQuality;
            CropDeskewing = cropDeskewing;
            HardwareDeskewing = hardwareDeskewing;
            FormStandingAfterScan = formStandingAfterScan;
            DoubleSheetDetection = doubleSheetDetection;
            HeldBackDetectionOpt = heldBackDetectionOpt;
            Brightness = brightness;
            KeepLastImageInMemory = keepLastImageInMemory;
            RetryMovementBeforeStartScan = retryMovementBeforeStartScan;
            PaperSkewDetection = paperSkewDetection;
            DisableCalibrationCorrection = disableCalibrationCorrection;
            TicketPresenceInputSensorFilter = ticketPresenceInputSensorFilter;

        }

        /// <summary>
        /// Builds a new struct on every call, so changes to a returned struct never flow back into
        /// this object. Enums are narrowed with explicit casts; in the default unchecked context
        /// only the low bits survive (an underlying value of 256 cast to byte would give 0).
        /// </summary>
        internal override ScanParametersStruct ToStructEquivalent()
        {
            // Booleans become 1 or 0 through Convert.ToInt32 or Convert.ToByte, matching each
            // native field's width. For example, CropDeskewing true gives bCropDeskewing = 1 and
            // PaperSkewDetection false gives bPaperSkewDetection = 0. The ticket filter is already
            // a byte, so Convert.ToByte passes it through unchanged.
            var result = new ScanParametersStruct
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
            return result;
        }

        /// <summary>
        /// Produces one "Name = value" line per listed property, with enums printed by name, or as
        /// a number when the value has no named member.
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            result.AppendLine($"WantedScanSize = {WantedScanSize}");
            result.AppendLine($"Resolution = {Resolution}");
            result.AppendLine($"ColorDepthType = {ColorDepthType}");
            result.AppendLine($"Format = {Format}");
            result.AppendLine($"JpegQuality = {JpegQuality}");
            result.AppendLine($"HardwareDeskewing = {HardwareDeskewing}");
            result.AppendLine($"FormStandingAfterScan = {FormStandingAfterScan}");
            result.AppendLine($"DoubleSheetDetection = {DoubleSheetDetection}");
            result.AppendLine($"HeldBackDetectionOpt = {HeldBackDetectionOpt}");
            result.AppendLine($"Brightness = {Brightness}");
            result.AppendLine($"KeepLastImageInMemory = {KeepLastImageInMemory}");
            result.AppendLine($"RetryMovementBeforeStartScan = {RetryMovementBeforeStartScan}");
            result.AppendLine($"PaperSkewDetection = {PaperSkewDetection}");
            result.AppendLine($"DisableCalibrationCorrection = {DisableCalibrationCorrection}");

            return result.ToString();
        }
    }
    /// <summary>
    /// Result of a CCG decode read back from native code. Only FillWithStructEquivalent sets its
    /// properties.
    /// </summary>
    public class CcgDecodeResult : BaseChameleonInputOutput<sCcgDecodeResult>
    {
        public eCcgDecodeType CcgDecodeType { get; private set; }
        public CuResult ReturnCode { get; private set; }
        public uint Rows { get; private set; }
        public uint Cols { get; private set; }
        /// <summary>
        /// Text converted from the native pointer and length during the fill; declared nullable, so
        /// callers must check before use.
        /// </summary>
        public string? Data { get; private set; }
        /// <summary>
        /// Counts the characters of the converted string, not the native byte count. It is 0 when
        /// Data is null, and "ABC" gives 3.
        /// </summary>
        public uint DataLength => (uint)(Data == null ? 0 : Data.Length);
        /// <summary>
        /// Casts the raw decode type and result code to their enums, copies rows and cols, and
        /// turns ptrData plus data_length into a managed string through TypeUtils.PointerToString.
        /// </summary>
        internal override void FillWithStructEquivalent(in sCcgDecodeResult structEquivalent)
        {
            CcgDecodeType = (eCcgDecodeType)structEquivalent.decodeType;
            ReturnCode = (CuResult)structEquivalent.result;
            Rows = structEquivalent.rows;
            Cols = structEquivalent.cols;

            Data = Custom.ChameleonCSharpWrapperE.Internal.TypeUtils.PointerToString(structEquivalent.ptrData, structEquivalent.data_length);
        }
        /// <summary>
        /// Writes the decode type, then the data on its own line after "Data = ", or the single
        /// line "Data = null" when nothing was decoded.
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine($"Decode type = {CcgDecodeType}");
            if (Data != null)
            {
                result.AppendLine("Data = ");
                result.AppendLine(Data);
            }
            else
            {
                result.AppendLine("Data = null");
            }
            return result.ToString();
        }
    }
    /// <summary>
    /// Field position and size reported by the native decoder. All seven values are signed ints
    /// copied unchanged during the fill.
    /// </summary>
    public class DecoderFieldPosition : BaseChameleonInputOutput<sDecoderFieldPosition>
    {
        public int ScanLeft { get; private set; }
        public int ScanTop { get; private set; }
        public int ScanWidth { get; private set; }
        public int ScanHeight { get; private set; }
        public int ScanDpi { get; private set; }
        public int VoidTop { get; private set; }
        public int VoidHeight { get; private set; }

        /// <summary>
        /// One-to-one copy of the struct fields; no unit or DPI conversion happens here.
        /// </summary>
        internal override void FillWithStructEquivalent(in sDecoderFieldPosition structEquivalent)
        {
            ScanLeft = structEquivalent.scanLeft;
            ScanTop = structEquivalent.scanTop;
            ScanWidth = structEquivalent.scanWidth;
            ScanHeight = structEquivalent.scanHeight;
            ScanDpi = structEquivalent.scanDpi;
            VoidTop = structEquivalent.voidTop;
            VoidHeight = structEquivalent.voidHeight;
        }
        public override string ToString()
        {

            var result = new System.Text.StringBuilder();
            result.AppendLine($"ScanLeft = {ScanLeft}");
            result.AppendLine($"ScanTop = {ScanTop}");
            result.AppendLine($"ScanWidth = {ScanWidth}");
            result.AppendLine($"ScanHeight = {ScanHeight}");
            result.AppendLine($"ScanDpi = {ScanDpi}");
            result.AppendLine($"VoidTop = {VoidTop}");
            result.AppendLine($"VoidHeight = {VoidHeight}");

            return result.ToString();
        }
    }
    /// <summary>
    /// Hardware status flags kept as raw uint values rather than booleans. A caller sees the exact
    /// number the native side wrote and decides how to test it.
    /// </summary>
    public class CHDeviceHwStatus : BaseChameleonInputOutput<sCHDeviceHwStatus>
    {
        public uint HardwareErrorFlag { get; private set; }
        public uint PaperJammedFlag { get; private set; }
        public uint CoverOpenFlag { get; private set; }

        /// <summary>
        /// Copies the three flags unchanged.
        /// </summary>
        internal override void FillWithStructEquivalent(in sCHDeviceHwStatus structEquivalent)
        {
            HardwareErrorFlag = structEquivalent.hardware_error_flag;
            PaperJammedFlag = structEquivalent.paper_jammed_flag;
            CoverOpenFlag = structEquivalent.cover_open_flag;
        }
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine($"HardwareErrorFlag = {HardwareErrorFlag}");
            result.AppendLine($"PaperJammedFlag = {PaperJammedFlag}");
            result.AppendLine($"CoverOpenFlag = {CoverOpenFlag}");

            return result.ToString();
        }
    }

    /// <summary>
    /// Snapshot of sensor and state flags, produced by a single FillWithStructEquivalent call. It
    /// does not refresh itself; reading the status again means filling a new or the same instance.
    /// </summary>
    public class ScannerStatus : BaseChameleonInputOutput<ScannerStatusStruct>
    {
        /// <summary>
        /// Sensor readings are cast straight to SensorStatus, so a native value with no named
        /// member still fits and prints as its number.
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
        /// Flags stored as bool; the native byte or int is reduced to zero versus nonzero.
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
        public SensorStatus SensorVoidPrintHead { get; private set; }
        public bool PrintHeadReady { get; private set; }
        public bool ExternalCoverOpen { get; private set; }
        public bool SkewDetected { get; private set; }
        public bool PaperRemoved { get; private set; }

        /// <summary>
        /// Unlike the other classes, each line here is "Name value" with no equals sign. Anything
        /// parsing this output must allow for that format.
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            result.AppendLine($"SensorInputRightRight {SensorInputRightRight}");
            result.AppendLine($"SensorInputCenterRight {SensorInputCenterRight}");
            result.AppendLine($"SensorInputCenterLeft {SensorInputCenterLeft}");
            result.AppendLine($"SensorInputLeftLeft {SensorInputLeftLeft}");
            result.AppendLine($"SensorInternalInputLeft {SensorInternalInputLeft}");
            result.AppendLine($"SensorInternalInputRight {SensorInternalInputRight}");
            result.AppendLine($"SensorOutputRightRight {SensorOutputRightRight}");
            result.AppendLine($"SensorOutputCenterRight {SensorOutputCenterRight}");
            result.AppendLine($"SensorOutputCenterLeft {SensorOutputCenterLeft}");
            result.AppendLine($"SensorOutputLeftLeft {SensorOutputLeftLeft}");
            result.AppendLine($"DoubleSheet {DoubleSheet}");
            result.AppendLine($"ScanCanceled {ScanCanceled}");
            result.AppendLine($"ScanInProgress {ScanInProgress}");
            result.AppendLine($"LoadingPaper {LoadingPaper}");
            result.AppendLine($"ScannerCoverOpen {ScannerCoverOpen}");
            result.AppendLine($"PaperJam {PaperJam}");
            result.AppendLine($"JAMPaperHeldBack {JAMPaperHeldBack}");
            result.AppendLine($"MotorOn {MotorOn}");
            result.AppendLine($"TicketOnEnterCenter {TicketOnEnterCenter}");
            result.AppendLine($"TicketOnEnterA4 {TicketOnEnterA4}");
            result.AppendLine($"TicketLoaded {TicketLoaded}");
            result.AppendLine($"TicketOnExit {TicketOnExit}");
            result.AppendLine($"SensorVoidPrintHead {SensorVoidPrintHead}");
            result.AppendLine($"PrintHeadReady {PrintHeadReady}");
            result.AppendLine($"ExternalCoverOpen {ExternalCoverOpen}");
            result.AppendLine($"SkewDetected {SkewDetected}");
            result.AppendLine($"PaperRemoved {PaperRemoved}");

            return result.ToString();
        }

        /// <summary>
        /// Each b-prefixed field becomes true for any nonzero value (0 gives false, while 1 and 2
        /// both give true). The sensor fields, including SensorVoidPrintHead, go through an enum
        /// cast instead.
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
            DoubleSheet = structEquivalent.bDoubleSheet!=0;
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
            SensorVoidPrintHead = (SensorStatus)structEquivalent.SensorVoidPrintHead;
            PrintHeadReady = structEquivalent.bPrintHeadReady != 0;
            ExternalCoverOpen = structEquivalent.bExternalCoverOpen != 0;
            SkewDetected = structEquivalent.bSkewDetected != 0;
            PaperRemoved = structEquivalent.bPaperRemoved != 0;
        }
    }

    /// <summary>
    /// Extended status whose entries stay typed as OptionalStatus instead of bool, so each value is
    /// the enum cast of the native number rather than a true/false test.
    /// </summary>
    public class ScannerStatusExtended : BaseChameleonInputOutput<ScannerStatusExtendedStruct>
    {
        public OptionalStatus ScanInProgress { get; private set; }
        public OptionalStatus EjectInProgress { get; private set; }
        public OptionalStatus RetractInProgress { get; private set; }
        public OptionalStatus CalibrationInProgress { get; private set; }
        public OptionalStatus ErrorShortTicket { get; private set; }
        public OptionalStatus ErrorLongTicket { get; private set; }
        public OptionalStatus ErrorPitTickle { get; private set; }

        /// <summary>
        /// Plain enum casts with no zero/nonzero reduction, so a native value outside
        /// OptionalStatus's named members is kept as is.
        /// </summary>
        internal override void FillWithStructEquivalent(in ScannerStatusExtendedStruct structEquivalent)
        {
            ScanInProgress = (OptionalStatus)structEquivalent.bScanInProgress;
            EjectInProgress = (OptionalStatus)structEquivalent.bEjectInProgress;
            RetractInProgress = (OptionalStatus)structEquivalent.bRetractInProgress;
            CalibrationInProgress = (OptionalStatus)structEquivalent.bCalibrationInProgress;
            ErrorShortTicket = (OptionalStatus)structEquivalent.bErrorShortTicket;
            ErrorLongTicket = (OptionalStatus)structEquivalent.bErrorLongTicket;
            ErrorPitTickle = (OptionalStatus)structEquivalent.bErrorPitTickle;

        }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine($"ScanInProgress = {ScanInProgress}");
            result.AppendLine($"EjectInProgress = {EjectInProgress}");
            result.AppendLine($"RetractInProgress = {RetractInProgress}");
            result.AppendLine($"CalibrationInProgress = {CalibrationInProgress}");
            result.AppendLine($"ErrorShortTicket = {ErrorShortTicket}");
            result.AppendLine($"ErrorLongTicket = {ErrorLongTicket}");
            result.AppendLine($"ErrorPitTickle = {ErrorPitTickle}");

            return result.ToString();
        }
    }

    /// <summary>
    /// Description of one scanner found by enumeration, covering both USB and network connections.
    /// Instances are normally made in bulk through FromPointerArray.
    /// </summary>
    public class ScannerDevice : BaseChameleonInputOutput<ScannerDeviceStruct>
    {
        /// <summary>
        /// Converts a native device array into managed objects. It uses updatedLength rather than
        /// the array's own length, so only the first updatedLength entries are read. A length of 0
        /// gives an empty array, and a length above the managed array's size throws
        /// IndexOutOfRangeException at managedArray[i].
        /// </summary>
        internal static ScannerDevice[] FromPointerArray(TypeUtils.TArrayPointer<ScannerDeviceStruct> arrayPointer, int updatedLength)
        {
            // Obtains the structs from the typed pointer wrapper before any object is created.
            ScannerDeviceStruct[] managedArray = arrayPointer.AsManaged();
            ScannerDevice[] outputArray = new ScannerDevice[updatedLength];
            for (int i = 0; i < updatedLength; i++)
            {
                outputArray[i] = new ScannerDevice();
                // A new object is created for each slot, and the element is passed by readonly
                // reference, so the fill reads it without copying the struct.
                outputArray[i].FillWithStructEquivalent(in managedArray[i]);
            }
            return outputArray;
        }
        
        public uint DeviceId { get; private set; }
        public uint USBVid { get; private set; }
        public uint USBPid { get; private set; }
        /// <summary>
        /// Taken straight from szSerialNumber; nullable because the struct field is assigned as is.
        /// </summary>
        public string? SerialNumber { get; private set; }
        public eScannerType ScannerType { get; private set; }
        public eDeviceModel DeviceModel { get; private set; }
        public eCommunicationPort CommunicationPort { get; private set; }
        /// <summary>
        /// Filled for network devices. For a USB device this holds whatever the native struct
        /// contains.
        /// </summary>
        public string? IPAddress { get; private set; }
        public uint IPPort { get; private set; }
        public int FileDescriptor { get; private set; }
        public byte USBEndpointRX { get; private set; }
        public byte USBEndpointTX { get; private set; }
        public byte USBEndpointRX_RT { get; private set; }
        public byte USBEndpointTX_RT { get; private set; }

        /// <summary>
        /// Picks its format from CommunicationPort. USB shows the ID as 0x plus 8 hex digits and
        /// the VID/PID as 4 hex digits (DeviceId 26 gives 0x0000001A, VID 4660 gives 1234). ETHWIFI
        /// shows the address, port, type, model and port enum. Any other port returns an empty
        /// string. Labels are joined with no separator between fields.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            if (CommunicationPort == eCommunicationPort.USB)
            {
                result = "<Device Id> : " + string.Format("0x{0:X8}", DeviceId) + "<USB Vid> : " + string.Format("{0:X4}", USBVid) + "<USB Pid> : " + string.Format("{0:X4}", USBPid) + "<USB Serial Number> : " + SerialNumber;
            }
            else if (CommunicationPort == eCommunicationPort.ETHWIFI)
            {
                result = "<Device Id> : " + string.Format("0x{0:X8}", DeviceId) + "<IPAddress> : " + IPAddress + "<IPPort> : " + IPPort.ToString() + "<Scanner Type> : " + ScannerType.ToString() + "<DeviceModel> : " + DeviceModel.ToString() + "<CommunicationPort> : " + CommunicationPort.ToString();
            }
            return result;
        }
        /// <summary>
        /// Copies every struct field, casting the type, model and port numbers to their enums. The
        /// USB endpoint bytes are copied even for network devices.
        /// </summary>
        internal override void FillWithStructEquivalent(in ScannerDeviceStruct structEquivalent)
        {
            DeviceId = structEquivalent.dwDeviceID;
            USBVid = structEquivalent.dwVid;
            USBPid = structEquivalent.dwPid;
            SerialNumber = structEquivalent.szSerialNumber;
            ScannerType = (eScannerType)structEquivalent.scannerType;
            DeviceModel = (eDeviceModel)structEquivalent.deviceModel;
            CommunicationPort = (eCommunicationPort)structEquivalent.commPort;
            IPAddress = structEquivalent.szIPAddress;
            IPPort = structEquivalent.dwIPPort;
            FileDescriptor = structEquivalent.dFileDescriptor;
            USBEndpointRX = structEquivalent.bUsbEnpointRx;
            USBEndpointTX = structEquivalent.bUsbEnpointTx;
            USBEndpointRX_RT = structEquivalent.bUsbEnpointRx_RT;
            USBEndpointTX_RT = structEquivalent.bUsbEnpointTx_RT;
        }
    }

    /// <summary>
    /// One scanned image side, copied out of native memory into a managed byte array along with its
    /// dimensions and format.
    /// </summary>
    public class ImageFromScanner : BaseChameleonInputOutput<ImageFromScannerStruct>
    {
        /// <summary>
        /// Null only before the fill has run. After the fill it is a managed array, possibly empty.
        /// </summary>
        public byte[]? ImageBuffer { get; private set; }
        /// <summary>
        /// Derived from the array length, so it reads 0 both before the fill and for an empty
        /// image.
        /// </summary>
        public uint BufferSize => (uint)(ImageBuffer == null ? 0 : ImageBuffer.Length);
        public uint ImageWidth { get; private set; }
        public uint ImageHeight { get; private set; }
        public ImageColorDepthType ImageDepth { get; private set; }
        public ImageFileFormat Format { get; private set; }
        public ScanSide Side { get; private set; }
        public ImageResolution Resolution { get; private set; }
        /// <summary>
        /// Allocates a new managed buffer and copies the image into it, so ImageBuffer does not
        /// refer to native memory once the fill returns.
        /// </summary>
        internal override void FillWithStructEquivalent(in ImageFromScannerStruct structEquivalent)
        {
            // A size of 0 skips Marshal.Copy entirely, so the native pointer is not read in that
            // case and ImageBuffer is set to an empty array instead.
            if (structEquivalent.dwImageBufferSize != 0)
            {
                ImageBuffer = new byte[structEquivalent.dwImageBufferSize];

                // Copies ImageBuffer.Length bytes, the full dwImageBufferSize, from the native
                // buffer into the array starting at index 0.
                Marshal.Copy(structEquivalent.bytImageBuffer, ImageBuffer, 0, ImageBuffer.Length);
            }
            else
                ImageBuffer = new byte[0];

            // Metadata is cast to the same enums ScanParameters uses, so Format and Resolution can
            // be compared directly with the requested settings.
            ImageWidth = structEquivalent.dwImageWidth;
            ImageHeight = structEquivalent.dwImageHeight;
            ImageDepth = (ImageColorDepthType)structEquivalent.imageDepth;
            Format = (ImageFileFormat)structEquivalent.imageFormat;
            Side = (ScanSide)structEquivalent.nScanSide;
            Resolution = (ImageResolution)structEquivalent.imageResolution;
        }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine($"BufferSize = {BufferSize}");
            result.AppendLine($"ImageWidth = {ImageWidth}");
            result.AppendLine($"ImageHeight = {ImageHeight}");
            result.AppendLine($"ImageDepth = {ImageDepth}");
            result.AppendLine($"Format = {Format}");
            result.AppendLine($"Side = {Side}");
            result.AppendLine($"Resolution = {Resolution}");


            return result.ToString();
        }
    }

    /// <summary>
    /// Pairs the two images of one scan. The fields are public and not null-checked, so either side
    /// can hold whatever the caller passed.
    /// </summary>
    public class ScannerImages
    {
        public ImageFromScanner SideA;
        public ImageFromScanner SideB;

        public ScannerImages(ImageFromScanner sideA, ImageFromScanner sideB)
        {
            SideA = sideA;
            SideB = sideB;
        }
    }

    /// <summary>
    /// Feature set reported by the scanner, filled once from native code. Callers can check it, for
    /// example HardwareDeskewingSupported, before setting the matching ScanParameters option.
    /// </summary>
    public class ScannerCapabilities : BaseChameleonInputOutput<ScannerCapabilitiesStruct>
    {
        /// <summary>
        /// Cast from the native PaperMaxSize field to eScannerType.
        /// </summary>
        public eScannerType PaperMaxSize { get; private set; }
        public bool DoubleSheetSensor { get; private set; }
        public bool PaperHeldBackCap { get; private set; }
        public bool CoverOpenSensor { get; private set; }
        public bool CisUp { get; private set; }
        public bool CisDown { get; private set; }
        public bool DoubleMotor { get; private set; }
        public bool MICRDataCMC7Reader { get; private set; }
        public bool LedBarPresent { get; private set; }
        public bool RGBLedBar { get; private set; }
        public bool HardwareDeskewingSupported { get; private set; }
        public bool SkewDetectSupported { get; private set; }
        public eDeviceModel ScannerModel { get; private set; }

        /// <summary>
        /// Copied unchanged as a ushort count.
        /// </summary>
        public ushort VoidPrinterWidthDots { get; private set; }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            result.AppendLine($"Paper Max Size = {PaperMaxSize}");
            result.AppendLine($"DoubleSheetSensor = {DoubleSheetSensor}");
            result.AppendLine($"PaperHeldBackCap = {PaperHeldBackCap}");
            result.AppendLine($"CoverOpenSensor = {CoverOpenSensor}");
            result.AppendLine($"CisUp = {CisUp}");
            result.AppendLine($"CisDown = {CisDown}");
            result.AppendLine($"DoubleMotor = {DoubleMotor}");
            result.AppendLine($"MICRDataCMC7Reader = {MICRDataCMC7Reader}");
            result.AppendLine($"LedBarPresent = {LedBarPresent}");
            result.AppendLine($"RGBLedBar = {RGBLedBar}");
            result.AppendLine($"HardwareDeskewingSupported = {HardwareDeskewingSupported}");
            result.AppendLine($"SkewDetectSupported = {SkewDetectSupported}");
            result.AppendLine($"ScannerModel = {ScannerModel}");
            result.AppendLine($"VoidPrinterWidthDots = {VoidPrinterWidthDots}");

            return result.ToString();
        }

        /// <summary>
        /// Capability bytes become true for any nonzero value, and the model number is cast to
        /// eDeviceModel.
        /// </summary>
        internal override void FillWithStructEquivalent(in ScannerCapabilitiesStruct structEquivalent)
        {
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

    /// <summary>
    /// Ultrasonic sensor settings used in both directions: read from the device through
    /// FillWithStructEquivalent and sent back through ToStructEquivalent.
    /// </summary>
    public class UltrasonicParameter : BaseChameleonInputOutput<UltrasonicParametersStruct>
    {
        public byte PeakFilter { get; private set; }
        public byte ADCThreshold { get; private set; }
        public byte SpaceThreshold { get; private set; }

        /// <summary>
        /// All-zero instance, ready to be passed to a fill that overwrites the three values.
        /// </summary>
        public UltrasonicParameter()
        {
            PeakFilter = 0;
            ADCThreshold = 0;
            SpaceThreshold = 0;

        }

        /// <summary>
        /// Sets values to be written to the device; the bytes are sent as given, with no range
        /// checks.
        /// </summary>
        public UltrasonicParameter( byte peakFilter, byte adcThreshold, byte spaceThreshold)
        {
            PeakFilter = peakFilter;
            ADCThreshold = adcThreshold;
            SpaceThreshold = spaceThreshold;
        }

        internal override void FillWithStructEquivalent(in UltrasonicParametersStruct structEquivalent)
        {
            PeakFilter = structEquivalent.bPeakFilter;
            ADCThreshold = structEquivalent.bADCThreshold;
            SpaceThreshold = structEquivalent.bSpaceThreshold;
        }

        /// <summary>
        /// Copies the three bytes into a new struct field by field.
        /// </summary>
        internal override UltrasonicParametersStruct ToStructEquivalent()
        {
            var result = new UltrasonicParametersStruct
            {
                bPeakFilter = PeakFilter,
                bADCThreshold = ADCThreshold,
                bSpaceThreshold = SpaceThreshold
            };
            return result;
        }

        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine($"PeakFilter = {PeakFilter}");
            result.AppendLine($"ADCThreshold = {ADCThreshold}");
            result.AppendLine($"SpaceThreshold = {SpaceThreshold}");

            return result.ToString();
        }
    }

    /// <summary>
    /// Timing settings in milliseconds for the library's status loop, readable from and writable to
    /// the native side.
    /// </summary>
    public class CHLoopParams : BaseChameleonInputOutput< _sCHLoopParams >
    {
        /// <summary>
        /// uint, so negative times cannot be expressed; 0 is the value the parameterless
        /// constructor leaves.
        /// </summary>
        public uint PollingStatusTimeMs { get; private set; }
        public uint PaperMinTimeFreeMs { get; private set; }
        public uint PaperMinTimeCoverMs { get; private set; }

        /// <summary>
        /// Zeroed instance, typically handed to FillWithStructEquivalent to receive the current
        /// values.
        /// </summary>
        public CHLoopParams()
        {
            PollingStatusTimeMs = 0;
            PaperMinTimeFreeMs = 0;
            PaperMinTimeCoverMs = 0;

        }

        /// <summary>
        /// Parameter order is polling, free, cover; each argument goes to its matching property, so
        /// the assignment order does not matter.
        /// </summary>
        public CHLoopParams( uint pollingStatusMs,  uint paperMinTimeFreeMs,  uint paperMinTimeCoverMs)
        {
            PollingStatusTimeMs = pollingStatusMs;
            PaperMinTimeCoverMs = paperMinTimeCoverMs;
            PaperMinTimeFreeMs = paperMinTimeFreeMs;
        }

        internal override void FillWithStructEquivalent(in _sCHLoopParams structEquivalent)
        {
            PollingStatusTimeMs = structEquivalent.polling_status_time_ms;
            PaperMinTimeFreeMs = structEquivalent.paper_min_time_free_ms;
            PaperMinTimeCoverMs = structEquivalent.paper_min_time_cover_ms;
        }

        /// <summary>
        /// Named initializers map each property to its struct field, so struct layout order does
        /// not matter here.
        /// </summary>
        internal override _sCHLoopParams ToStructEquivalent()
        {
            var result = new _sCHLoopParams
            {
                polling_status_time_ms = PollingStatusTimeMs,
                paper_min_time_cover_ms = PaperMinTimeCoverMs,
                paper_min_time_free_ms = PaperMinTimeFreeMs
            };
            return result;
        }

        /// <summary>
        /// One "Name = value" line per timing value, in milliseconds.
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            result.AppendLine($"PollingStatusTimeMs = {PollingStatusTimeMs}");
            result.AppendLine($"PaperMinTimeFreeMs = {PaperMinTimeFreeMs}");
            result.AppendLine($"PaperMinTimeCoverMs = {PaperMinTimeCoverMs}");

            return result.ToString();
        }
    }

}

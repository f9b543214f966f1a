/*
 * Declares the managed side of a P/Invoke binding to a native scanner library: public enums for
 * scanner type and LED bar settings, byte-packed structs that mirror native memory layouts, one
 * static class of extern entry points, and three callback delegate types. Callers allocate
 * unmanaged memory, marshal an Internal struct into it, pass the IntPtr to a ChameleonNative
 * function, then marshal the filled memory back. Each entry point into the scanner library returns
 * a uint status, and most take a UInt32 device identifier first. The loop functions hand the three
 * delegates to native code, which calls back into managed code while a loop runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// The numeric values are the only contract with native code, so renaming members is harmless
    /// but changing a value changes what is sent.
    /// </summary>
    public enum eScannerType : ulong
    {
        A4 = 4,
        A6 = 6,
        MM80 = 80,
    }

    /// <summary>
    /// Bit flags: each base channel owns one bit, so channels combine with bitwise OR; for example
    /// LEFTBOTH is 1 | 2 = 3 and ALL is 0xF = 15.
    /// </summary>
    public enum eLedBarChannel : ulong
    {
        CHANNEL_1 = 0x00000001,
        CHANNEL_2 = 0x00000002,
        CHANNEL_3 = 0x00000004,
        CHANNEL_4 = 0x00000008,
        /// <summary>
        /// These aliases share values with the CHANNEL_n members, so Enum.ToString on a value like
        /// 1 may print either name.
        /// </summary>
        LEDBAR_CHANNEL_LEFTFRONT = CHANNEL_1,
        LEDBAR_CHANNEL_LEFTBACK = CHANNEL_2,
        LEDBAR_CHANNEL_LEFTBOTH = CHANNEL_1 | CHANNEL_2,
        LEDBAR_CHANNEL_RIGHTFRONT = CHANNEL_3,
        LEDBAR_CHANNEL_RIGHTBACK = CHANNEL_4,
        LEDBAR_CHANNEL_RIGHTBOTH = CHANNEL_3 | CHANNEL_4,
        LEDBAR_CHANNEL_ALL = CHANNEL_1 | CHANNEL_2 | CHANNEL_3 | CHANNEL_4,
    }

    /// <summary>
    /// OFF is zero and the other states occupy separate single bits, 1, 2 and 4.
    /// </summary>
    public enum eLedBarLight : ulong
    {
        OFF = 0x00000000,
        ON = 0x00000001,
        SLOWBLINKING = 0x00000002,
        FASTBLINKING = 0x00000004,
        /// <summary>
        /// Aliases of ON, SLOWBLINKING and FASTBLINKING; they compare equal to those members.
        /// </summary>
        LEDBAR_LIGHT_ON = ON,
        LEDBAR_LIGHT_PULSING = SLOWBLINKING,
        LEDBAR_LIGHT_FLASHING = FASTBLINKING
    }
}

namespace Custom.ChameleonCSharpWrapperE.Internal
{
    /// <summary>
    /// Pack = 1 removes all padding, so fields sit back to back and Marshal.SizeOf gives 1 + 1 + 62
    /// = 64 bytes; any added or reordered field shifts every later offset seen by native code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CropParametersStruct
    {
        public byte bCropThreshold;
        public byte cropPrecision;
        /// <summary>
        /// ByValArray inlines exactly SizeConst bytes into the struct, so this array's length must
        /// match 62 when marshaled to native memory.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 62)]
        public byte[] reserved;
    }

    /// <summary>
    /// Holds a pointer rather than an array, so its size depends on the process: 8 + 4 + 4 + 4 + 2
    /// + 1 + 1 + 4 + 128 = 156 bytes in a 64-bit process, 152 in a 32-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ImageFromScannerStruct
    {
        /// <summary>
        /// Points to native memory; the struct only carries the address, and dwImageBufferSize is
        /// the byte count paired with it.
        /// </summary>
        public IntPtr bytImageBuffer;
        public UInt32 dwImageBufferSize;
        public UInt32 dwImageWidth;
        public UInt32 dwImageHeight;
        public UInt16 imageDepth;
        public byte imageFormat;
        public byte nScanSide;
        public UInt32 imageResolution;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] reserved;
    }

    /// <summary>
    /// Packed size is 4 + 4 + 4 + 1 + 1 + 1 + 256 = 271 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LedBarSettingStruct
    {
        /// <summary>
        /// UInt32 although eLedBarChannel is ulong, so enum values need an explicit cast; every
        /// declared channel value fits in 32 bits.
        /// </summary>
        public UInt32 dwLedChannel;
        /// <summary>
        /// Same cast rule applies for eLedBarLight values.
        /// </summary>
        public UInt32 ledLight;
        public int bResetPreviousState;
        public byte RGB_Led_RedValue;
        public byte RGB_Led_GreenValue;
        public byte RGB_Led_BlueValue;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] reserved;
    }

    /// <summary>
    /// Mixed byte, 2-byte and 4-byte fields with no padding add up to 41 bytes before the reserved
    /// block, 154 bytes total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ScanParametersStruct
    {
        public byte wantedScanSide;
        public UInt32 dwResolution;
        public UInt16 imageColorDepth;
        public byte imageOutFormat;
        public UInt32 dwJpgQuality;
        public int bCropDeskewing;
        public int bHardwareDeskewing;
        public byte formStandingAfterScan;
        public UInt32 doubleSheetDetection;
        public UInt32 paperHeldBackDetection;
        public int nBrightness;
        public int bKeepLastImageInMemory;
        public byte nRetryMovementBeforeStartScan;
        public byte bPaperSkewDetection;
        public byte bDisableCalibrationCorrection;
        public byte bTicketPresenceInputSensorFilter;
        /// <summary>
        /// 113 reserved bytes complete the 154-byte layout; the length must stay 113 for the native
        /// side to read the struct correctly.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 113)]
        public byte[] reserved;
    }

    /// <summary>
    /// Twelve 4-byte fields (48 bytes), 80 reserved, a UInt32, a UInt16 and 26 more reserved give
    /// 160 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ScannerCapabilitiesStruct
    {
        public UInt32 PaperMaxSize;
        /// <summary>
        /// The b-prefixed fields here are 4-byte ints, not bool, so each takes exactly four bytes
        /// in the packed layout.
        /// </summary>
        public int bDoubleSheetSensor;
        public int bPaperHeldBackCap;
        public int bCoverOpenSensor;
        public int bCisUp;
        public int bCisDown;
        public int bDoubleMotor;
        public int bMICRDataCMC7Reader;
        public int bLedBarPresent;
        public int bRGBLedBar;
        public int bHardwareDeskewingSupported;
        public int bSkewDetectSupported;
        /// <summary>
        /// This reserved block sits between fields, so ScannerModel always starts at byte offset
        /// 128 regardless of how the earlier flags are used.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] reserved;
        public UInt32 ScannerModel;
        public UInt16 voidPrinterWidthDots;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
        public byte[] reserved2;
    }

    /// <summary>
    /// With no CharSet given, StructLayout defaults to ANSI, so each ByValTStr string takes
    /// SizeConst bytes inline; the layout totals 561 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ScannerDeviceStruct
    {
        public UInt32 dwDeviceID;
        public UInt32 dwVid;
        public UInt32 dwPid;
        /// <summary>
        /// ByValTStr marshals a fixed 256-byte buffer; a longer managed string is truncated to
        /// leave room for the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szSerialNumber;
        public UInt32 scannerType;
        public UInt32 deviceModel;
        public byte commPort;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szIPAddress;
        public UInt32 dwIPPort;
        public int dFileDescriptor;
        public byte bUsbEnpointRx;
        public byte bUsbEnpointTx;
        public byte bUsbEnpointRx_RT;
        public byte bUsbEnpointTx_RT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] reserved;
    }

    /// <summary>
    /// Seven single-byte flags then 256 reserved bytes, 263 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ScannerStatusExtendedStruct
    {
        public byte bScanInProgress;
        public byte bEjectInProgress;
        public byte bRetractInProgress;
        public byte bCalibrationInProgress;
        public byte bErrorShortTicket;
        public byte bErrorLongTicket;
        public byte bErrorPitTickle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] buffReserved;
    }

    /// <summary>
    /// Ten 1-byte sensor values, twelve 4-byte ints, one byte, four more ints and 111 reserved
    /// bytes give 186 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ScannerStatusStruct
    {
        public byte SensorInputRightRight;
        public byte SensorInputCenterRight;
        public byte SensorInputCenterLeft;
        public byte SensorInputLeftLeft;
        public byte SensorInternalInputLeft;
        public byte SensorInternalInputRight;
        public byte SensorOutputRightRight;
        public byte SensorOutputCenterRight;
        public byte SensorOutputCenterLeft;
        public byte SensorOutputLeftLeft;
        public int bDoubleSheet;
        public int bScanCanceled;
        public int bScanInProgress;
        public int bLoadingPaper;
        public int bScannerCoverOpen;
        public int bPaperJam;
        public int bJAMPaperHeldBack;
        public int bMotorOn;
        public int bTicketOnEnterCenter;
        public int bTicketOnEnterA4;
        public int bTicketLoaded;
        public int bTicketOnExit;
        /// <summary>
        /// A lone byte among int fields; with Pack = 1 the following int begins at an odd offset
        /// (59), so it cannot be changed to int without breaking the layout.
        /// </summary>
        public byte SensorVoidPrintHead;
        public int bPrintHeadReady;
        public int bExternalCoverOpen;
        public int bSkewDetected;
        public int bPaperRemoved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 111)]
        public byte[] buffReserved;
    }

    /// <summary>
    /// Three 1-byte settings and 128 reserved bytes, 131 bytes total; the Get and Set ultrasonic
    /// calls share this layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UltrasonicParametersStruct
    {
        public byte bPeakFilter;
        public byte bADCThreshold;
        public byte bSpaceThreshold;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] reserved;
    }

    /// <summary>
    /// Three uint timing values then 2048 unused bytes, 2060 bytes; read and written by the
    /// ScannerLoop_Param functions.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct _sCHLoopParams
    {
        public uint polling_status_time_ms;
        public uint paper_min_time_free_ms;
        public uint paper_min_time_cover_ms;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] unused;
    }

    /// <summary>
    /// Three uint flags and 1024 unused bytes, 1036 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sCHDeviceHwStatus
    {
        public uint hardware_error_flag;
        public uint paper_jammed_flag;
        public uint cover_open_flag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] unused;
    }

    /// <summary>
    /// One uint selector and 1024 reserved bytes, 1028 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sCcgDecodeData
    {
        public uint DecodeType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] reserved;
    }

    /// <summary>
    /// Contains a pointer, so its size is 1052 bytes in a 64-bit process and 1048 in a 32-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sCcgDecodeResult
    {
        public uint decodeType;
        public uint result;
        public uint rows;
        public uint cols;
        /// <summary>
        /// Refers to native memory holding data_length bytes; copy out with Marshal.Copy before the
        /// memory is reused or released.
        /// </summary>
        public IntPtr ptrData;
        public uint data_length;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] _unused;
    }

    /// <summary>
    /// Eight Int32 settings and 1024 reserved bytes, 1056 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sCcgLogParams
    {
        public Int32 dVerbosity;
        public Int32 dMaxLogSize;
        public Int32 dMaxImgSize;
        public Int32 dMaxLogLife;
        public Int32 dMaxLogFifoLength;
        public Int32 dMaxImgFifoSize;
        public Int32 dShowWindows;
        public Int32 dMaxLogFileNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] reserved;
    }

    /// <summary>
    /// Seven Int32 values and 1024 unused bytes, 1052 bytes; filled through the pPosition argument
    /// of Decoder_ExtractFieldPosition.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sDecoderFieldPosition
    {
        public Int32 scanLeft;
        public Int32 scanTop;
        public Int32 scanWidth;
        public Int32 scanHeight;
        public Int32 scanDpi;
        public Int32 voidTop;
        public Int32 voidHeight;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] unused;
    }
} // namespace Internal

namespace Custom.ChameleonCSharpWrapperE.Native
{
    /// <summary>
    /// Thin extern declarations with no checking; callers own every unmanaged buffer they pass and
    /// must allocate it large enough for the struct or data expected, then free it after the call.
    /// </summary>
    [Obfuscation(Feature = "preserve-identity")]
    internal static class ChameleonNative
    {
        /// <summary>
        /// Fills length bytes at dst with zero; useful for clearing an AllocHGlobal block, whose
        /// contents start undefined.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern void RtlZeroMemory(IntPtr dst, int length);

        /// <summary>
        /// RtlMoveMemory tolerates overlapping source and destination ranges; count is in bytes.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr dest, IntPtr src, uint count);

        /// <summary>
        /// Cdecl matches the native export so the caller cleans the stack; the log path is
        /// marshaled as a null-terminated ANSI string.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint InitLibrary(UInt32 dwFeaturesParams, UInt32 logVerbosityLevel, [MarshalAs(UnmanagedType.LPStr)] String szLogFilePath, UInt32 dwWorkingParam);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint DeInitLibrary();

        /// <summary>
        /// Writes into caller memory; the second argument passes that buffer's capacity so the
        /// native side can bound its write.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GetLibraryRelease(IntPtr cLibRel, UInt32 dwBuffSizeChar);

        /// <summary>
        /// Output goes through pointers: pDevicesList to caller-allocated memory and pdwDeviceNum
        /// to a UInt32 the native side reads or updates.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetDevicesAvailable(IntPtr pDevicesList, IntPtr pdwDeviceNum, Byte commPort, UInt32 searchTimeSpan, UInt32 dwAddParam, IntPtr pAddParam);

        /// <summary>
        /// The path is an ANSI string; bCheckFileValidity is a uint passed through as given.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint UpdateFirmware(UInt32 device, [MarshalAs(UnmanagedType.LPStr)] String fileNameAndPath, uint bCheckFileValidity);

        /// <summary>
        /// Like the other release queries, the caller passes a writable buffer and its capacity,
        /// then reads a null-terminated string back from it.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GetFirmwareRelease(UInt32 device, IntPtr szFwRel, UInt32 dwFirmwareSizeChar);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GetHardwareRelease(UInt32 device, IntPtr szHwRel, UInt32 dwRelOutSize);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GetModelRelease(UInt32 device, IntPtr szModelRel, UInt32 dwRelOutSize);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint HardwareReset(UInt32 device);

        /// <summary>
        /// A separate export from HardwareReset; both take only the device id.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint HardwareResetRT(UInt32 device);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_Connect(UInt32 device);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_Disconnect(UInt32 device);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetStatus(UInt32 device, IntPtr pStatus);

        /// <summary>
        /// Takes two struct pointers, one sized for ScannerStatusStruct-style data and one for the
        /// extended status.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetStatusEx(UInt32 device, IntPtr pScannerStatus, IntPtr pAddictionalScannerStatus);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_IsOnline(UInt32 device);

        /// <summary>
        /// pCurrentParameters points to a marshaled scan parameter block; the two size pointers
        /// receive one UInt32 per scan side.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_StartScan(UInt32 device, IntPtr pCurrentParameters, IntPtr pdwImageSizeSideA, IntPtr pdwImageSizeSideB);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetLastImageDataSize(UInt32 device, IntPtr pImageSizeA, IntPtr pImageSizeB);

        /// <summary>
        /// Receives two image descriptors, one per side, into caller-allocated memory.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetLastImageData(UInt32 device, IntPtr pImageSideA, IntPtr pImageSideB);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_CheckParameters(UInt32 device, IntPtr pCurrentParameters);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetScanCounter(UInt32 device, IntPtr pdwScanCounter);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_MoveForm(UInt32 device, Byte movement);

        /// <summary>
        /// Writes up to dwBufferSize bytes and reports the count actually written through
        /// pdwDataSize.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetMICRData_CMC7(UInt32 device, IntPtr bufferData, UInt32 dwBufferSize, IntPtr pdwDataSize);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetUltrasonicParameters(UInt32 device, IntPtr pUltraParams);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_SetUltrasonicParameters(UInt32 device, IntPtr pUltraParams);

        /// <summary>
        /// Expects a pointer to a marshaled LedBarSettingStruct of 271 bytes.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_SetLedBar(UInt32 device, IntPtr pLedBarSettings);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_Calibrate(UInt32 device);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_Disengage(UInt32 device, Byte movement, uint dwTimeout);

        /// <summary>
        /// The threshold is passed by value as one byte, while the getter returns it through a
        /// pointer.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_SetBWThreshold(UInt32 device, byte bBWThreshold);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetBWThreshold(UInt32 device, IntPtr pbBWThreshold);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_SetCropParameters(UInt32 device, IntPtr pCurrentCropParameters);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetCropParameters(UInt32 device, IntPtr pCurrentCropParameters);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetCapabilities(UInt32 device, IntPtr pCapabilities);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_ClearImagesData(UInt32 device);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetVoidPrintedPaperLen(UInt32 device, IntPtr pdwPrintedPaperCm);

        /// <summary>
        /// The print data travels as a raw pointer plus byte length; the vertical movement is in
        /// dots.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_VoidTicket(UInt32 device, IntPtr pBufferData, uint dwBufferSize, UInt32 dwYMovementInDot, byte movementAfterVoid, UInt32 printDensity, uint dwReserved);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_SetRejectMargins(UInt32 device, byte bRejectMarginL, byte bRejectMarginR);

        /// <summary>
        /// Non-volatile parameters are addressed by a 16-bit id and carry a 32-bit value.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_SetNVParameter(UInt32 device, UInt16 wParID, UInt32 dwValue);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetNVParameter(UInt32 device, UInt16 wParID, IntPtr pdwValue);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_GetSerialNumber(UInt32 device, IntPtr bufferData, uint dwBufferSize, IntPtr pdwDataSize);

        /// <summary>
        /// Raw I/O: WriteDirect sends length bytes, ReadDirect fills up to buffersize bytes and
        /// reports the received count through pdwLength.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_WriteDirect(UInt32 device, IntPtr buffer, uint length);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Scanner_ReadDirect(UInt32 device, IntPtr buffer, uint buffersize, IntPtr pdwLength, uint timeout);

        /// <summary>
        /// The decoder functions take strings as IntPtr, so callers must marshal each path or name
        /// to native memory themselves and free it afterward.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_AddCardFromFile(UInt32 device, IntPtr filePath);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_AddCardFromBuffer(UInt32 device, IntPtr fileStream);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_LoadCardsFromPath(UInt32 device, IntPtr folderPath);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_ResetCards(UInt32 device);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_SetAssetsPath(IntPtr assetsPath);

        /// <summary>
        /// The parameter name goes in as a native string pointer and the value comes back through
        /// pValue.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_DeviceParam_get(UInt32 device, IntPtr paramName, IntPtr pValue);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_DeviceParam_set(UInt32 device, IntPtr paramName, Int32 value);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_DeviceParam_load(UInt32 device, IntPtr filePath);

        /// <summary>
        /// General parameters take no device id and so apply library-wide rather than per device.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_GeneralParam_get(IntPtr paramName, IntPtr pValue);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_GeneralParam_set(IntPtr paramName, Int32 pValue);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_GeneralParam_load(IntPtr filePath);

        /// <summary>
        /// pDataLength receives the size of the data written at pDecode.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_GetLastDecode(UInt32 device, IntPtr pDecode, IntPtr pDataLength);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_GetLastDecodeResult(UInt32 device, IntPtr pResult);

        /// <summary>
        /// strResult and fieldId are native string pointers; the position comes back in an
        /// sDecoderFieldPosition block.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint Decoder_ExtractFieldPosition(IntPtr strResult, IntPtr fieldId, IntPtr pPosition);

        /// <summary>
        /// The three delegates are marshaled to function pointers; keep the delegate instances
        /// referenced in managed code for as long as the loop runs, because a collected delegate
        /// leaves native code calling freed thunks.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_Start(UInt32 device, IntPtr scanParameters, PaperCallback paperCallback, ScanCallback scanCallback, StatusCallback statusCallback);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_MoveAfterScan(UInt32 deviceId, UInt32 move_after_scan);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_Stop(UInt32 deviceId);

        /// <summary>
        /// Reads and writes the 2060-byte loop parameter block through a caller-supplied pointer;
        /// no device id is involved.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_Param_get(IntPtr loopParams);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_Param_set(IntPtr loopParams);

        /// <summary>
        /// Same argument shape as Scanner_VoidTicket, but used within the scanner loop.
        /// </summary>
        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_VoidAfterScan(uint device, IntPtr pBufferData, uint dwBufferSize, uint dwYMovementInDot, byte movementAfterVoid, uint printDensity, uint dwReserved);

        [DllImport("CuChameleonLibMgr.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint ScannerLoop_GetMICRDataCMC7AfterScan(uint device, IntPtr bufferData, uint dwBufferSize, IntPtr pdwDataSize);
    }

    /// <summary>
    /// Native code supplies the device id and two pointers into its own memory; the int return
    /// value goes back to the caller of the callback.
    /// </summary>
    public delegate int PaperCallback(UInt32 deviceId, IntPtr paper_status, IntPtr scan_mode);

    /// <summary>
    /// move_after_scan is passed as a pointer, so a handler writes through it rather than returning
    /// the value.
    /// </summary>
    public delegate int ScanCallback(UInt32 deviceId, IntPtr harware_status, UInt32 result_code, IntPtr move_after_scan);

    /// <summary>
    /// device_status points to native memory describing the device state at the time of the call.
    /// </summary>
    public delegate int StatusCallback(UInt32 deviceId, IntPtr device_status);
} // namespace Native

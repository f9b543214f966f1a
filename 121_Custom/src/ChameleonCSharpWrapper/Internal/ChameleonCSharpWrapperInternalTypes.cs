/*
 * Mirrors native C structures field by field so the interop marshaler can copy them to and from
 * unmanaged memory. Every struct uses sequential layout with Pack = 1, so fields sit back to back
 * with no padding and each offset is the sum of the sizes of the fields before it. The
 * fixed-length reserved or unused byte arrays are marshaled inline and count toward each struct's
 * size like any other field. The fields declared as IntPtr change width with process bitness, so
 * the two structs holding one have different sizes in 32-bit and 64-bit processes.
 */
using System;
using System.Runtime.InteropServices;

// Definition of internal structures matching the C interface definitions
namespace ChameleonCSharpWrapper.Internal
{
    /// <summary>
    /// With Pack = 1 this totals 156 bytes in a 64-bit process (8-byte pointer, 12 bytes of size
    /// and dimensions, 2+1+1 bytes, 4 bytes, 128 reserved) and 152 bytes in a 32-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public unsafe struct ImageFromScannerStruct
    {
        public IntPtr bytImageBuffer;
        public uint dwImageBufferSize;
        public uint dwImageWidth;
        public uint dwImageHeight;
        /// <summary>
        /// Only 16 bits wide; the ulong ImageColorDepthType values in this program, up to 0x718,
        /// fit when cast down to ushort.
        /// </summary>
        public ushort imageDepth;
        public byte imageFormat;
        public byte nScanSide;
        public uint imageResolution;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] reserved;
    };

    /// <summary>
    /// Totals 561 bytes: three 4-byte ids, a 256-byte string, two 4-byte fields, one byte, a
    /// 16-byte string, two 4-byte fields, four endpoint bytes and 256 reserved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public unsafe struct ScannerDeviceStruct
    {
        public uint dwDeviceID;
        public uint dwVid;
        public uint dwPid;
        /// <summary>
        /// ByValTStr embeds 256 ANSI bytes inline; the marshaler keeps at most 255 characters plus
        /// the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string szSerialNumber;
        public uint scannerType;
        public uint deviceModel;
        public byte commPort;
        /// <summary>
        /// Same inline form with 16 bytes, so at most 15 characters survive marshaling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string szIPAddress;
        /// <summary>
        /// Because of Pack = 1 this starts at offset 293, not on a 4-byte boundary; resizing either
        /// string field moves it and every field after it.
        /// </summary>
        public uint dwIPPort;
        public int dFileDescriptor;
        public byte bUsbEnpointRx;
        public byte bUsbEnpointTx;
        public byte bUsbEnpointRx_RT;
        public byte bUsbEnpointTx_RT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] reserved;
    };

    /// <summary>
    /// The 1-, 2- and 4-byte fields pack to 41 bytes before reserved, 153 in all; dwResolution sits
    /// at offset 1 only because there is no padding, so changing any field's type shifts every
    /// later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public unsafe struct ScanParametersStruct
    {
        public Byte wantedScanSide;
        public UInt32 dwResolution;
        public UInt16 imageColorDepth;
        public Byte imageOutFormat;
        public UInt32 dwJpgQuality;
        public Int32 bCropDeskewing;
        public Int32 bHardwareDeskewing;
        public Byte formStandingAfterScan;
        public UInt32 doubleSheetDetection;
        public UInt32 paperHeldBackDetection;
        public Int32 nBrightness;
        public Int32 bKeepLastImageInMemory;
        public Byte nRetryMovementBeforeStartScan;
        public Byte bPaperSkewDetection;
        public Byte bDisableCalibrationCorrection;
        public Byte bTicketPresenceInputSensorFilter;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 112)]
        public Byte[] reserved;
    };

    /// <summary>
    /// Ten one-byte sensor fields, twelve Int32 fields, one byte, four more Int32 fields and 111
    /// reserved bytes give 186 bytes; the Byte and Int32 widths must match the native declaration
    /// exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct ScannerStatusStruct
    {
        public Byte SensorInputRightRight;
        public Byte SensorInputCenterRight;
        public Byte SensorInputCenterLeft;
        public Byte SensorInputLeftLeft;

        public Byte SensorInternalInputLeft;
        public Byte SensorInternalInputRight;

        public Byte SensorOutputRightRight;
        public Byte SensorOutputCenterRight;
        public Byte SensorOutputCenterLeft;
        public Byte SensorOutputLeftLeft;

        public Int32 bDoubleSheet;
        public Int32 bScanCanceled;
        public Int32 bScanInProgress;
        public Int32 bLoadingPaper;
        public Int32 bScannerCoverOpen;
        public Int32 bPaperJam;
        public Int32 bJAMPaperHeldBack;
        public Int32 bMotorOn;
        public Int32 bTicketOnEnterCenter;
        public Int32 bTicketOnEnterA4; // A4 format sensor
        public Int32 bTicketLoaded; //At least one left sensor is active and together all right sensor are not active
        public Int32 bTicketOnExit;
        /// <summary>
        /// A single byte between Int32 fields, at offset 58, so bPrintHeadReady after it starts at
        /// offset 59.
        /// </summary>
        public Byte SensorVoidPrintHead;
        public Int32 bPrintHeadReady; //The return value is only informative: it is not sure that the hardware is ready after this call
        public Int32 bExternalCoverOpen;
        public Int32 bSkewDetected;
        public Int32 bPaperRemoved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 111)]
        public Byte[] buffReserved;
    };

    /// <summary>
    /// Seven single bytes and 256 reserved, 263 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct ScannerStatusExtendedStruct
    {
        public Byte bScanInProgress;
        public Byte bEjectInProgress;
        public Byte bRetractInProgress;
        public Byte bCalibrationInProgress;

        public Byte bErrorShortTicket;
        public Byte bErrorLongTicket;
        public Byte bErrorPitTickle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public Byte[] buffReserved;
    };

    /// <summary>
    /// One UInt32, eleven Int32 fields, 80 reserved, then further fields, 160 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct ScannerCapabilitiesStruct
    {
        public UInt32 PaperMaxSize;
        public Int32 bDoubleSheetSensor;
        public Int32 bPaperHeldBackCap;
        public Int32 bCoverOpenSensor;
        public Int32 bCisUp;
        public Int32 bCisDown;
        public Int32 bDoubleMotor;
        public Int32 bMICRDataCMC7Reader;
        public Int32 bLedBarPresent;
        public Int32 bRGBLedBar;
        public Int32 bHardwareDeskewingSupported;
        public Int32 bSkewDetectSupported;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public Byte[] reserved;
        /// <summary>
        /// Lies after the first reserved block, at offset 128 (4 + 11 × 4 + 80); shrinking or
        /// growing that block moves it.
        /// </summary>
        public UInt32 ScannerModel;
        public UInt16 voidPrinterWidthDots;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
        public Byte[] reserved2;
    }

    /// <summary>
    /// Three bytes then 128 reserved, 131 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct UltrasonicParametersStruct
    {
        public Byte bPeakFilter;
        public Byte bADCThreshold;
        public Byte bSpaceThreshold;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] reserved;
    }

    /// <summary>
    /// Two bytes then 62 reserved, exactly 64 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct CropParametersStruct
    {
        public Byte bCropThreshold;
        public Byte cropPrecision;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 62)]
        public Byte[] reserved;
    }

    /// <summary>
    /// Three 4-byte fields, three single bytes and 256 reserved, 271 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct LedBarSettingStruct
    {
        public UInt32 dwLedChannel;
        public UInt32 ledLight;
        public Int32 bResetPreviousState;
        public Byte RGB_Led_RedValue;
        public Byte RGB_Led_GreenValue;
        public Byte RGB_Led_BlueValue;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public Byte[] reserved;
    }

    /// <summary>
    /// Three 4-byte values followed by a 2048-byte block, 2060 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public unsafe struct _sCHLoopParams
    {
        public UInt32 polling_status_time_ms;
        public UInt32 paper_min_time_free_ms;
        public UInt32 paper_min_time_cover_ms;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] unused;
    };

    /// <summary>
    /// Three 4-byte values and 1024 unused bytes, 1036 in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public unsafe struct sCHDeviceHwStatus
    {
        public UInt32 hardware_error_flag;
        public UInt32 paper_jammed_flag;
        public UInt32 cover_open_flag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] unused;
    };

    /// <summary>
    /// One 4-byte value and 1024 reserved bytes, 1028 in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct sCcgDecodeData
    {
        public uint DecodeType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] reserved;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public unsafe struct sCcgDecodeResult
    {
        public uint decodeType;
        public uint result;
        public uint rows;
        public uint cols;
        /// <summary>
        /// Sits at offset 16; marshaling copies only the address, so the bytes it points to have to
        /// be read from unmanaged memory separately. Its width makes the struct 1052 bytes in a
        /// 64-bit process and 1048 in a 32-bit one, with data_length at offset 24 or 20.
        /// </summary>
        public IntPtr ptrData;		//received data
        public uint data_length; //this parameters may be used to provide uint8 type data
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] _unused;
    };

    /// <summary>
    /// Eight signed 4-byte settings then 1024 reserved bytes, 1056 in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct sCcgLogParams
    {
        public int dVerbosity;
        public int dMaxLogSize;
        public int dMaxImgSize;
        public int dMaxLogLife;
        public int dMaxLogFifoLength;
        public int dMaxImgFifoSize;
        public int dShowWindows;
        public int dMaxLogFileNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] reserved;
    };

    /// <summary>
    /// Seven int fields (28 bytes) then 1024 unused bytes, 1052 in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct sDecoderFieldPosition
    {
        public int scanLeft;
        public int scanTop;
        public int scanWidth;
        public int scanHeight;
        public int scanDpi;
        public int voidTop;
        public int voidHeight;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] unused;
    };
}

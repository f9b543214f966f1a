namespace ChameleonCSharpWrapper
{
    /// <summary>
    /// Result codes from the native library. The second byte from the top names the category listed
    /// in CuResultTypes, so a code masked with 0xFFFF0000 gives its category, e.g. 0x00054100 &amp;
    /// 0xFFFF0000 = 0x00050000 (Device).
    /// </summary>
    public enum CuResult : ulong
    {
        OK = 0,
        NotInitialized = 0x00010100,
        AlreadyInitialized = 0x00010200,
        DecoderNotSupported = 0x00010300,
        PrinterNotSupported = 0x00010400,
        DecoderLicenseInvalid = 0x00010500,
        FirmwareLicenseInvalid = 0x00010600,
        LogPath = 0x00020100,
        LogError = 0x00020200,
        FileRead = 0x00030100,
        FileWrite = 0x00030200,
        FileFormat = 0x00030300,
        ParameterFromRegistry = 0x00040100,
        ParameterFromEnv = 0x00040200,
        ParameterFromFile = 0x00040300,
        ParameterInvalid = 0x00040400,
        ParameterBufferSize = 0x00040500,
        NullPointer = 0x00040600,          //error for unexpected null pointer
        DeviceNotConnected = 0x00050100, //Device is not available
        DeviceNotSupported = 0x00050200,
        DeviceInvalidID = 0x00050300,
        /// <summary>
        /// Values 0x000510xx to 0x000546xx share the Device category with the codes above and
        /// differ only in their third byte.
        /// </summary>
        StatusPaperJam = 0x00051000,
        StatusPaperHeldBack = 0x00051100,
        StatusCoverOpen = 0x00051200,
        StatusDoubleSheet = 0x00051300,
        StatusSkewDetected = 0x00051400,
        MICRNotFound = 0x00052000,
        MICRDetectInProgress = 0x00052100,
        VoidError = 0x00053000,
        ScannerError = 0x00054000,
        ScannerBusy = 0x00054100, //the scanner is busy, cant perform the operation
        ScanNoDocumentScanned = 0x00054200, //reported when the document was correctly loaded, but is gone during the scan operation
        //this may be caused by network problema or manual removal of the document. Logically, an accurate scan cant be assume.
        PaperNotPresent = 0x00054300, //the sensor state detected no paper present, maybe due to document removal
        ScannerInconsistentData = 0x00054400, //the scanner has performed the correct operation but is producing inconsistent data,
        //same of ScanNoDocumentScanned, logically, an accurate scan cant be assume.
        ScanWhilePrinting = 0x00054500,
        DeviceUpgradeError = 0x00054600,
        CommSyncronization = 0x00060100,
        CommError = 0x00060200,
        CommRequestNotValid = 0x00060300,
        DataNotAvailable = 0x00070100, //this a data application error, the related action has been not performed successfully
        ImageFormat = 0x00070200, //a general error for image
        ImageLoad = 0x00070300, //a load error for image
        DecodeNotSupported = 0x00080100, //the decode action is not supported by this firmware or hardware architecture
        DecodeDataFormat = 0x00080200, //the data provided but was not correct to read it
        DecodeNotFound = 0x00080300,  //decode data not found in image (MICR not found in image)
        DecodeSyncronization = 0x00080400,//a genearal decode error where something goes wrong internally the middleware to decode API/library
        DeviceLoopActive = 0x00090100, //xxx_StartDeviceLoop API call while loop is already active
        DeviceLoopNotActive = 0x00090200,  //xxx_StopDeviceLoop API call while loop is not active
        DeviceLoopScanNotActive = 0x00090300,       //xxx_GetLoop_LastCapture_* API call while loop is not active
        /// <summary>
        /// Unknown masked with 0xFFFF0000 gives CuResultTypes.Unknown, so it still maps to a
        /// category.
        /// </summary>
        Unknown = 0xFFFFFF00  //A generic error
    };

    /// <summary>
    /// Category masks for CuResult. Each value keeps only the top two bytes of a result code.
    /// </summary>
    public enum CuResultTypes : ulong
    {
        Init = 0x00010000,
        Log = 0x00020000,
        File = 0x00030000,
        Parameter = 0x00040000,
        Device = 0x00050000,
        Communication = 0x00060000,
        Data = 0x00070000,
        Decode = 0x00080000,
        Automation = 0x00090000,
        Unknown = 0xFFFF0000
    }


    /// <summary>
    /// Bit flags that may be combined with OR, e.g. LOG_ENABLE | LOG_OUTPUT_FILESYSTEM = 0x11. Keep
    /// the values in step with eCuWorkingParameter, which uses the same bits.
    /// </summary>
    public enum CuWorkingParameter : ulong
    {
        NONE = 0x00,
        LOG_ENABLE = 0x01,
        LOG_ENABLE_IMAGES = 0x02,
        LOG_OUTPUT_FILESYSTEM = 0x10,
        LOG_OUTPUT_STDOUT = 0x20,
        LOG_OUTPUT_OS = 0x40,
        LOG_FEATURES_BACKUP = 0x100
    }

    public enum eCuWorkingParameter : ulong
    {
        eLog_None = 0x00,
        eLog_Enable = 0x01,
        eLog_Enable_Images = 0x02,
        eLog_Output_FileSystem = 0x10,
        eLog_Output_StdOut = 0x20,
        eLog_Output_OS = 0x40,
        eLog_Features_Backup = 0x100
    }

    /// <summary>
    /// Bit flags, combined with OR to enable several features at once, e.g. scanner and decoder =
    /// 0x5.
    /// </summary>
    public enum eChameleonFeatures : ulong
    {
        eChameleonFeatures_EnableScanner = 0x00000001,
        eChameleonFeatures_EnablePrinter = 0x00000002,
        eChameleonFeatures_EnableDecoder = 0x00000004,
    };

    public enum eCommunicationPort : ulong
    {
        USB = 0,
        ETHWIFI = 1,
        USB_AND_ETHWIFI = 2,
        ALL_PORTS = 255
    };

    /// <summary>
    /// Values match the names in hex, e.g. 0x50 is 80 for MM80.
    /// </summary>
    public enum eScannerType : ulong
    {
        A4 = 0x04,
        A6 = 0x06,
        MM80 = 0x50,
    };

    public enum eDeviceModel : ulong
    {
        NONE = 0,
        A4_SCANNER = 1,
        A6_SCANNER = 2,
        A6_PRO_SCANNER = 3,
        A4_216_VOID_SCANNER = 4,
        A4_SM_PAPERHANDLER = 5,
        A4_SCAN_A4SE = 6,
        SCAN105 = 7,
        KUBEIII_SCANNER = 8,
        RETAILER_SCAN_S2 = 9
    };

    /// <summary>
    /// The low byte is bits per pixel and the high byte is the ImageChannel, e.g. 0x618 = GREY
    /// channel (0x600) with 24 bpp. Masking with 0xFF00 gives the channel.
    /// </summary>
    public enum ImageColorDepthType : ulong
    {
        RedChannel8bpp = 0x108,
        GreenChannel8bpp = 0x208,
        BlueChannel8bpp = 0x308,
        UltravioletChannel8bpp = 0x408,
        Grey8bpp = 0x608,

        RedChannel1bpp = 0x101,
        GreenChannel1bpp = 0x201,
        BlueChannel1bpp = 0x301,
        BlackAndWhite = 0x601,
        UltravioletChannel1bpp = 0x401,

        Color24bpp = 0x618,
        ColorAndUltraviolet24bpp = 0x718,
        Grey16bpp = 0x610,
        Color48bpp = 0x630
    };

    /// <summary>
    /// High byte of an ImageColorDepthType value.
    /// </summary>
    public enum ImageChannel : ulong
    {
        RED = 0x100,
        GREEN = 0x200,
        BLUE = 0x300,
        ULTRAVIOLET = 0x400,
        GREY = 0x600,
        COLORANDULTRAVIOLET = 0x700
    };

    public enum ImageFileFormat : ulong
    {
        TIFF = 0,
        BMP = 1,
        JPEG = 2,
        RAW = 3,
        TIFF_COMP_RLE = 4,
        TIFF_COMP_LZW = 5,
        TIFF_COMP_CCITT4 = 6,
        TIFF_COMP_CCITT3 = 7,
        PNG = 8,
        JPEG_NATIVE = 9
    };

    public enum SensorStatus : ulong
    {
        NOPAPER = 0x00,
        PAPERPRESENT = 0x01,
        NOTAVAILABLE = 0xFF
    };

    public enum FormStanding : ulong
    {
        HOLD_TICKET = 0x00,
        DRIVE_FORWARD = 0x01,
        DRIVE_BACKWARD = 0x02,
        DRIVE_FAST_FORWARD = 0x04,
        DRIVE_CONTINUOUS_FORWARD = 0x10
    };

    /// <summary>
    /// The value is the dots-per-inch figure itself, so it can be used directly in size
    /// calculations.
    /// </summary>
    public enum ImageResolution : ulong
    {
        RESOLUTION_100_DPI = 100,
        RESOLUTION_200_DPI = 200,
        RESOLUTION_300_DPI = 300,
        RESOLUTION_600_DPI = 600,
        RESOLUTION_150_DPI = 150, //it is reccomended to use RESOLUTION_150_DPI on SM devices with
        RESOLUTION_250_DPI = 250  //grayscale and full color image formats.
    };

    /// <summary>
    /// One bit per channel, so several channels can be addressed with OR, e.g. 1 and 3 = 0x05.
    /// </summary>
    public enum eLedBarChannel : ulong
    {
        CHANNEL_1 = 0x01,
        CHANNEL_2 = 0x02,
        CHANNEL_3 = 0x04,
        CHANNEL_4 = 0x08,
    }

    public enum eLedBarLight : ulong
    {
        OFF = 0,
        ON = 1,
        SLOWBLINKING = 2,
        FASTBLINKING = 4,
    };

    /// <summary>
    /// Several names share a value (ERROR and DEFAULT are 2, DEEP_DEBUG and MAXIMUM are 7), so
    /// converting a value back to a name can return either alias.
    /// </summary>
    public enum eCuLogVerbosity : ulong //CU_LOG_FATAL only messages that cause the program to stop or prevent
    {
        CU_LOG_DISABLED = 0,  //CU_LOG_ERROR = CU_LOG_DEFAULT for nc linux console verbosity is maximum
        CU_LOG_FATAL = 1,
        CU_LOG_ERROR = 2,
        CU_LOG_DEFAULT = 2,
        CU_LOG_WARNING = 3,
        CU_LOG_INFO = 4,
        CU_LOG_FUNCTION = 5,
        CU_LOG_DEBUG = 6,
        CU_LOG_DEEP_DEBUG = 7,
        CU_LOG_MAXIMUM = 7,
        Nothing = CU_LOG_DISABLED
    };

    /// <summary>
    /// NUM counts the entries before it and is not a decode type.
    /// </summary>
    public enum eCcgDecodeType : ulong
    {
        eCcgDecodeType_NULL = 0,
        eCcgDecodeType_LeftWheel,
        eCcgDecodeType_Marker,
        eCcgDecodeType_NUM
    };

    /// <summary>
    /// NUM counts the modes before it and is not a mode.
    /// </summary>
    public enum eCHMoveMode : ulong
    {
        NO_MOVE = 0,
        EJECT,
        RETRACT,
        WAIT,
        NUM
    };

    public enum eCHScanMode : ulong
    {
        NO_SCAN = 0,
        SCAN
    };

    public enum eCHPaperStatus : ulong
    {
        NOT_PRESENT = 0,
        PRESENT
    };

    public enum DoubleSheetDetectOpt : ulong
    {
        DETECTOFF = 0x00,       //the double sheet detection correction are switched-off
        LEVEL1 = 0x01,
        LEVEL2 = 0x02,
        LEVEL3 = 0x03,
        LEVEL4 = 0x04
    };

    public enum PaperHeldBackDetectionOpt : ulong
    {
        HBDETECT_OFF = 0x00,
        HBDETECT_ON = 0x01,
    };

    public enum eCropPrecision : ulong
    {
        NORMAL = 0x00,
        LOW = 0x01,
        HIGHT = 0x02,
        VERYHIGHT = 0x03
    };

    public enum NVMemoryParameter : ulong
    {
        SKEW_DETECT_THRESHOLD = 20
    };

    public enum OptionalStatus : ulong
    {
        NOTSET = 0x00,
        SET = 0X01,
        NOTSUPPORTED = 0xFF
    };

    public enum ScanSide : ulong
    {
        SIDE_A = 0x01,
        SIDE_B = 0x02,
        SIDE_A_AND_B = 0x03
    };

    public enum FormMovement : ulong
    {
        LOAD_PAPER = 0x01,
        EJECT_PAPER_FORWARD = 0x02,
        RETRACT_PAPER_BACKWARD = 0x03
    };

    public enum RAWBitDepth : ulong
    {
        MONOCHROMATIC_1BIT = 0x00,  //!< RAW with 1 bit per Pixel
        GREYSCALE_8BIT = 0x01,		//!< RAW with 8 bit per Pixel
        RGB_24BIT = 0x02			//!< RAW with 24 bit per Pixel
    };

    public enum ImageScale : ulong
    {
        NONE = 0x00,
        TO_FIT = 0x01,
        TO_WIDTH = 0x02
    };

    public enum ImageAlign : ulong
    {
        LEFT = 0x00,
        CENTER = 0x01,
        RIGHT = 0x02
    };

    public enum ImageGRMode : ulong
    {
        DITHERING = 0x00,
        THRESHOLD = 0x01
    };

    public enum GammaChannel : ulong
    {
        RED = 0x01,
        GREEN = 0x02,
        BLUE = 0x03
    };

    /// <summary>
    /// Codes run from 0x30 to 0x38 with NORMAL at 0x34 in the middle. NOT_SET is outside that
    /// range.
    /// </summary>
    public enum ScannerPrintDensity : ulong
    {
        DENSITY_M50 = 0x30,
        DENSITY_M37 = 0x31,
        DENSITY_M25 = 0x32,
        DENSITY_M12 = 0x33,
        DENSITY_NORMAL = 0x34,
        DENSITY_P12 = 0x35,
        DENSITY_P25 = 0x36,
        DENSITY_P37 = 0x37,
        DENSITY_P50 = 0x38,
        DENSITY_NOT_SET = 0xFF
    };
}

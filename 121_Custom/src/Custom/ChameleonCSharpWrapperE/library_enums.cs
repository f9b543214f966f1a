using System;
using Custom.ChameleonCSharpWrapperE;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Members are numbered from zero in declaration order, and ScanParameters casts this value
    /// straight to a byte for the native struct, so reordering changes what the driver receives.
    /// </summary>
    public enum ScanSide
    {
        SideA,
        SideB,
        TwoSides,
        Unknown
    }

    /// <summary>
    /// Values are implicit and positional (ScanNoErrors is 0), so new members go before
    /// ScanResultUnknown only if the native numbering does the same.
    /// </summary>
    public enum ScanResult
    {
        ScanNoErrors,
        ScanWarningDoubleSheet,
        ScanWarningDoubleSheetSS,
        ScanErrorPaperOut,
        ScanErrorInterfaceOpen,
        /// <summary>
        /// Kept in place so that the members after it keep their numeric values.
        /// </summary>
        ScanWarningSheetAlreadyScanned,  // DEPRECATED
        ScanWarningBackSideInverted,
        ScanWarningSheetFront,
        ScanWarningSheetBack,
        ScanWarningSheetUnknown,
        ScanResultUnknown
    }

    /// <summary>
    /// Values are cast directly from native bytes in ScannerStatusExtended, so the order here is
    /// the wire encoding: 0 is NotAvailable, 1 Enabled, 2 Disabled.
    /// </summary>
    public enum OptionalStatus
    {
        NotAvailable,
        Enabled,
        Disabled,
        Unknown,
    }
    /// <summary>
    /// Cast directly from native sensor fields in ScannerStatus, so any native value above 4 has no
    /// named member and prints as its number.
    /// </summary>
    public enum SensorStatus
    {
        NotAvailable,
        PaperFreeFromObstructionsOrNotReadyToScan,
        PaperAttempsToObstruct,
        ObstructionDetected,
        Unknown,
    }

    /// <summary>
    /// Combinable flags, narrowed to a byte in ScanParameters.ToStructEquivalent, so only bits 0x01
    /// to 0x80 reach the driver.
    /// </summary>
    [Flags]
    public enum FormStanding
    {
        None = 0x00,
        Clear = 0x01,
        ClearCounter = 0x02,
        Reset = 0x04,
        ResetAndClearCounter = ClearCounter | Reset,
        ClearSeries = 0x08,
        /// <summary>
        /// 0x0E is ClearCounter | Reset | ClearSeries (0x02 + 0x04 + 0x08), written as a literal
        /// rather than by combining the named members.
        /// </summary>
        ResetClearCounterAndClearSeriesNo = 0x0E,
    }

    /// <summary>
    /// One bit per sensor or warning. The low ten bits follow the same order as the per-sensor
    /// properties of ScannerStatus.
    /// </summary>
    [Flags]
    public enum FileMapSensorsMask
    {
        None = 0x0000,
        SensorInputRightRight = 0x0001,
        SensorInputCenterRight = 0x0002,
        SensorInputCenterLeft = 0x0004,
        SensorInputLeftLeft = 0x0008,
        SensorInternalInputLeft = 0x0010,
        SensorInternalInputRight = 0x0020,
        SensorOutputRightRight = 0x0040,
        SensorOutputCenterRight = 0x0080,
        SensorOutputCenterLeft = 0x0100,
        SensorOutputLeftLeft = 0x0200,
        SensorDoubleSheet = 0x0400,
        SensorScanCanceled = 0x0800,
        SensorScanInProgress = 0x1000,
        SensorLoadingPaper = 0x2000,
        WarningDeviceInterfaceOpen = 0x4000,
        WarningDevicePaperJam = 0x8000,
        WarningDevicePaperJamHeldBack = 0x00010000,
        WarningMotorOn = 0x00020000,
        WarningTicketOnEnterCenter = 0x00040000,
        WarningTicketOnEnterA4 = 0x00080000,
        WarningTicketLoaded = 0x00100000,
        WarningTicketOnExit = 0x00200000,
        SensorVoidPrintHead = 0x00400000,
        WarningPrintHeadReady = 0x00800000,
        WarningExternalCoverOpen = 0x01000000,
        WarningSkewDetected = 0x02000000,
        WarningPaperRemoved=0x04000000,
        WarningCleanRecommended=0x08000000,
        /// <summary>
        /// unchecked is required because 0xFFFFFFFF does not fit a signed int. The result is -1,
        /// which has every bit set.
        /// </summary>
        All = unchecked((int)0xFFFFFFFF)
    }

    public enum RecoveryScanError
    {
        RecoveryAction = 0x00, // Normal behavior: try recovery if error occurs
        SkipRecoveryOnNextScan = 0x01, // Next scan will not call any recovery, then revert back to normal behavior
    }

    public enum FirmwareError
    {
        FirmwareReceiveError,
        FirmwareTransmissionError,
        FirmwareBadFile,
        FirmwareUnknown
    }

    public enum DebugLogLevel
    {
        Nothing,             // nothing enabled
        TraceDbg,
        InfoDbg,             // informational
        AlertDbg,
        ErrorDbg,             // debug-level errors - default
        FatalDbg,              // fatal/traceback
        /// <summary>
        /// Counts the levels before it (six, from Nothing to FatalDbg). Because of this, All has
        /// the value 7, not a bit mask.
        /// </summary>
        ET_DEBUG_LEVEL_SIZE,  //size of evnum 
        All               // everything enabled      
    };

    public enum eScannerStandingStatus
    {
        STANDING_STATUS_IDLE = 0x00,
        STANDING_STATUS_START_SCAN = 0x01,
        STANDING_STATUS_END_SCAN = 0x02,
        STANDING_STATUS_ERROR = 0xFF
    };

    public enum eScannerType
    {
        Unknown,
        UsbPowered,
        Powered,
        ETHWIFI,
        SMARTCEA,
        USBInternal
    };

    /// <summary>
    /// eLedBarType.			Scanner led light type   
    /// LED_NONE                No light
    /// LED_BARGRAPH            Bar light
    /// LED_RGB                 Color light
    /// </summary>
    public enum eLEDType
    {                 
        LED_NONE,
        LED_BARGRAPH,
        LED_RGB,
        LED_RGB_BARGRAPH
    }

    public enum eCommunicationPort
    {
        USB,
        ETHWIFI,
        ILLEGAL_DEVICE
    }

    public enum eFWDownloadMethod
    {
        StdUpdate = 0x00,    // Standard firmware download, check batteries and ask to insert a pen drive for FW backup if it's not inserted ; this is the update default method
        NoBatCheck = 0x01,    // The firmware download will not check the batteries and will always go on (used for server-side remote updates )
        NoTmpChk = 0x02,    // The firmware download will not check the internal temperature before doing the FW upgrade
        /// <summary>
        /// These are bit values (1, 2, 4) and can be combined, although the enum is not marked
        /// [Flags].
        /// </summary>
        NoCopyToPen = 0x04     // Old: skip FW backup, useful in case of noUSB cable-connected Frontier scanners( both server&standalone) 
                               //(keeping the name is for compatibility issue with CC++ library). 
                               //New: keep it if you want to skip the FW check on batteries start and have standard behavior on other scanners
    }

    public enum eFirmwareDeviceType
    {
        /// <summary>
        /// Several members share a value: DefaultFirmware and FrontierSmart are both 0, so ToString
        /// and parsing cannot tell them apart.
        /// </summary>
        Invalid = 0xFFFF,
        DefaultFirmware = 0x00,
        FrontierIP = 0x01,
        FrontierBox = 0x02,
        FrontierEth = 0x03,
        /// <summary>
        /// Same value as DefaultFirmware.
        /// </summary>
        FrontierSmart = 0x00,
        FrontierMooreAtm = 0x06,
        FrontierLamAtm = 0x07,
        FrontierMintAtm = 0x08,
        FrontierArchimede = 0x09,
        FrontierPluto = 0x0A,
        FrontierUSB = 0x0B
    }


    public enum UpgradeStatus
    {
        UP_START = 0x00,
        UP_BATTERY_CHECK,
        UP_ENTER_BOOTLOADER,
        UP_FW_BACKUP,
        UP_FIRMWARE_UPLOAD,
        UP_BOOTLOADER_UPLOAD,
        UP_WAIT_REBOOT,
        UP_UP_OK,
        /// <summary>
        /// Set to 0xFF on purpose, out of the sequential range, so an error never collides with a
        /// progress step.
        /// </summary>
        UP_ERROR = 0xFF,
    }

    public enum CUCcgStatus
    {
        CCG_NOT_PRESENT = 0,	// Scanner doesn’t support CCG.
        CCG_OK,					// CCG is initialized and ready to use
        CCG_ERROR				// Error while checking CCG
    }


    // Peak filter for ultrasonic noise rejection.
    // for Pluto
    public enum PeakFilter
    {
        Off = 0x00,				// Ultrasound filter disabled.
        Low = 0x01,				// Low Ultrasound filter enabled. It's the default.
        High = 0x02				// High Ultrasound filter enabled.
    }

    // Space threshold
    // for Pluto
    public enum SpaceThreshold
    {
        Stop = 0x00,			// Stop double sheet discharge
        Low = 0x01,				// Low double sheet discharge (5 passes error/warning ). It's the default.
        High = 0x02				// High double sheet discharge (10 passes error/warning ).
    }
}

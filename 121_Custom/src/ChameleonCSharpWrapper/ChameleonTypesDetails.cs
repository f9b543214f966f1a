/*
 * Converts CuResult codes into readable English messages and pulls a bits-per-pixel count out of
 * an ImageColorDepthType value. Both helpers are static and keep no state, so they can be called
 * in any order.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ChameleonCSharpWrapper
{
    /// <summary>
    /// Holds no fields, so each call's result depends only on its argument.
    /// </summary>
    public static class ChameleonTypesDetails
    {
        /// <summary>
        /// A switch expression maps each listed CuResult member to a fixed message. The discard arm
        /// catches anything not listed, including integers cast to CuResult that match no member,
        /// and returns the same "Unknown error" text as CuResult.Unknown, so callers always get a
        /// non-null string. Some codes, such as the ParameterFrom entries, map to status-like texts
        /// rather than failure descriptions. A new CuResult member needs its own arm here, or it
        /// falls through to "Unknown error".
        /// </summary>
        public static string GetErrorDescrition(CuResult value) => value switch
        {
            CuResult.Ok => "No error",
            CuResult.NotInitialized => "Not initialized",
            CuResult.AlreadyInitialized => "Already initialized. Please deinitilize before re-initialize",
            CuResult.DecoderNotSupported => "Decoder is not supported",
            CuResult.PrinterNotSupported => "Printer is not supported",
            CuResult.DecoderLicenseInvalid => "Decoder software license not valid",
            CuResult.FirmwareLicenseInvalid => "Firmware license not valid",
            CuResult.LogPath => "Log path not accessible",
            CuResult.LogError => "Log message not sent for internal error",
            CuResult.FileRead => "Read File error",
            CuResult.FileWrite => "Write file error",
            CuResult.FileFormat => "Wrong File format",
            CuResult.ParameterFromRegistry => "Init params from registry",
            CuResult.ParameterFromEnv => "Init params from environment variables",
            CuResult.ParameterFromFile => "Init params from file",
            CuResult.ParameterInvalid => "Parameter not valid",
            CuResult.ParameterBufferSize => "Parameter output buffer size too small",
            CuResult.NullPointer => "Null pointer",
            CuResult.DeviceNotConnected => "Device is closed. Did you forget ConnectScanner?",
            CuResult.DeviceNotSupported => "Device model not supported",
            CuResult.DeviceInvalidID => "Invalid device ID.",
            CuResult.StatusPaperJam => "Paper jam",
            CuResult.StatusPaperHeldBack => "The paper has been held back by the user",
            CuResult.StatusCoverOpen => "Impossible to perform the requested operation. The scanner cover is open",
            CuResult.StatusDoubleSheet => "It is not possible to perform or complete the current operation. Scanner found double sheet",
            CuResult.StatusSkewDetected => "Impossible to perform the requested operation. The scanner detected a skew.",
            CuResult.MICRNotFound => "Magnetic ink character recognition failed. Data not found or not detected",
            CuResult.MICRDetectInProgress => "Magnetic ink character recognition in progress",
            CuResult.VoidError => "Unexpected error during void operation",
            CuResult.ScannerError => "Scanner answer is an error code, or the scanner is in an error state",
            CuResult.ScannerBusy => "The scanner is busy. Probably a scan job is in progress",
            CuResult.ScanNoDocumentScanned => "No document has been scanned for this side",
            CuResult.PaperNotPresent => "Operation not performed: non paper loaded",
            CuResult.ScannerInconsistentData => "Data returned by the last/current scan job are inconsistent",
            CuResult.ScanWhilePrinting => "Scanner job interrupted by printer job",
            CuResult.DeviceUpgradeError => "Error during firmware upgrade operation",
            CuResult.CommSyncronization => "Communication synchronization error",
            CuResult.CommError => "Communication error",
            CuResult.CommRequestNotValid => "Invalid request",
            CuResult.DataNotAvailable => "The data requested are no longer available",
            CuResult.ImageFormat => "Image format not supported",
            CuResult.ImageLoad => "Image load error",
            CuResult.DecodeNotSupported => "Type of decoding not valid or not supported",
            CuResult.DecodeDataFormat => "Input data format is not valid",
            CuResult.DecodeNotFound => "Model not found or not recognized",
            CuResult.DecodeSyncronization => "Decoder synchronization error",
            CuResult.DeviceLoopActive => "Operation not available because device automation loop is active",
            CuResult.DeviceLoopNotActive => "Operation not available because device automation loop is not active",
            CuResult.DeviceLoopScanNotActive => "device automation loop active but device is not in scanning state",
            CuResult.Unknown => "Unknown error",
            _ => "Unknown error",
        };

        /// <summary>
        /// Takes the bits-per-pixel value from the low eight bits of the enum's numeric value and
        /// drops all higher bits. For example, a member whose value is 0x0218 yields 0x18, which is
        /// 24. The result is only meaningful if every ImageColorDepthType member stores its depth
        /// in that low byte.
        /// </summary>
        public static byte ConvertImageColorDepthToBpp(ImageColorDepthType depthType)
        {
            // The cast to UInt32 lets the enum be masked with an integer literal. After the mask
            // the value is at most 255, so the final byte cast cannot overflow.
            return (byte)((UInt32)depthType & 0xff);
        }
    }
}

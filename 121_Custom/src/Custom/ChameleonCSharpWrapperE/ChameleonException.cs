/*
 * Turns CuResult codes into readable English messages, and wraps those codes in an exception type
 * whose Message is that text. When a ChameleonException is built, the base Exception receives the
 * looked-up description first. The constructor then stores the raw code in ErrorCode and writes an
 * error-level log entry. A second constructor accepts eCuErrorCodes by casting it to CuResult and
 * chaining to the first, so both paths share the same message lookup and logging. A small helper
 * also extracts the low byte of an ImageColorDepthType value.
 */
using System;
using System.Text;

using Custom.ChameleonCSharpWrapperE.Internal.Log;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Stateless helpers with no fields. Every member is static, so they can be called before any
    /// device or wrapper object exists, as the ChameleonException base-constructor call does.
    /// </summary>
    public static class ChameleonTypesDetails
    {
        /// <summary>
        /// Pure lookup with no side effects that never returns null. Every branch assigns a
        /// non-empty literal, so callers such as the ChameleonException base constructor can use
        /// the result directly as an exception message.
        /// </summary>
        public static string GetErrorDescrition(CuResult value)
        {
            string s;
            // Each case assigns s and breaks. Because a default branch exists, s is definitely
            // assigned on every path, which the compiler requires before the return below.
            switch (value)
            {
                case CuResult.Ok:
                    s = "No error";
                    break;
                case CuResult.NotInitialized:
                    s = "Not initialized";
                    break;
                case CuResult.AlreadyInitialized:
                    s = "Already initialized. Please deinitilize before re-initialize";
                    break;
                case CuResult.DecoderNotSupported:
                    s = "Decoder is not supported";
                    break;
                case CuResult.PrinterNotSupported:
                    s = "Printer is not supported";
                    break;
                case CuResult.DecoderLicenseInvalid:
                    s = "Decoder software license not valid";
                    break;
                case CuResult.FirmwareLicenseInvalid:
                    s = "Firmware license not valid";
                    break;
                case CuResult.LogPath:
                    s = "Log path not accessible";
                    break;
                case CuResult.LogError:
                    s = "Log message not sent for internal error";
                    break;
                case CuResult.FileRead:
                    s = "Read File error";
                    break;
                case CuResult.FileWrite:
                    s = "Write file error";
                    break;
                case CuResult.FileFormat:
                    s = "Wrong File format";
                    break;
                case CuResult.ParameterFromRegistry:
                    s = "Init params from registry";
                    break;
                case CuResult.ParameterFromEnv:
                    s = "Init params from environment variables";
                    break;
                case CuResult.ParameterFromFile:
                    s = "Init params from file";
                    break;
                case CuResult.ParameterInvalid:
                    s = "Parameter not valid";
                    break;
                case CuResult.ParameterBufferSize:
                    s = "Parameter output buffer size too small";
                    break;
                case CuResult.NullPointer:
                    s = "Null pointer";
                    break;
                case CuResult.DeviceNotConnected:
                    s = "Device is closed. Did you forget ConnectScanner?";
                    break;
                case CuResult.DeviceNotSupported:
                    s = "Device model not supported";
                    break;
                case CuResult.DeviceInvalidID:
                    s = "Invalid device ID.";
                    break;
                case CuResult.StatusPaperJam:
                    s = "Paper jam";
                    break;
                case CuResult.StatusPaperHeldBack:
                    s = "The paper has been held back by the user";
                    break;
                case CuResult.StatusCoverOpen:
                    s = "Impossible to perform the requested operation. The scanner cover is open";
                    break;
                case CuResult.StatusDoubleSheet:
                    s = "It is not possible to perform or complete the current operation. Scanner found double sheet";
                    break;
                case CuResult.StatusSkewDetected:
                    s = "Impossible to perform the requested operation. The scanner detected a skew.";
                    break;
                case CuResult.MICRNotFound:
                    s = "Magnetic ink character recognition failed. Data not found or not detected";
                    break;
                case CuResult.MICRDetectInProgress:
                    s = "Magnetic ink character recognition in progress";
                    break;
                case CuResult.VoidError:
                    s = "Unexpected error during void operation";
                    break;
                case CuResult.ScannerError:
                    s = "Scanner answer is an error code, or the scanner is in an error state";
                    break;
                case CuResult.ScannerBusy:
                    s = "The scanner is busy. Probably a scan job is in progress";
                    break;
                case CuResult.ScanNoDocumentScanned:
                    s = "No document has been scanned for this side";
                    break;
                case CuResult.PaperNotPresent:
                    s = "Operation not performed: non paper loaded";
                    break;
                case CuResult.ScannerInconsistentData:
                    s = "Data returned by the last/current scan job are inconsistent";
                    break;
                case CuResult.ScanWhilePrinting:
                    s = "Scanner job interrupted by printer job";
                    break;
                case CuResult.DeviceUpgradeError:
                    s = "Error during firmware upgrade operation";
                    break;
                case CuResult.CommSyncronization:
                    s = "Communication synchronization error";
                    break;
                case CuResult.CommError:
                    s = "Communication error";
                    break;
                case CuResult.CommRequestNotValid:
                    s = "Invalid request";
                    break;
                case CuResult.DataNotAvailable:
                    s = "The data requested are no longer available";
                    break;
                case CuResult.ImageFormat:
                    s = "Image format not supported";
                    break;
                case CuResult.ImageLoad:
                    s = "Image load error";
                    break;
                case CuResult.DecodeNotSupported:
                    s = "Type of decoding not valid or not supported";
                    break;
                case CuResult.DecodeDataFormat:
                    s = "Input data format is not valid";
                    break;
                case CuResult.DecodeNotFound:
                    s = "Model not found or not recognized";
                    break;
                case CuResult.DecodeSyncronization:
                    s = "Decoder synchronization error";
                    break;
                case CuResult.DeviceLoopActive:
                    s = "Operation not available because device automation loop is active";
                    break;
                case CuResult.DeviceLoopNotActive:
                    s = "Operation not available because device automation loop is not active";
                    break;
                case CuResult.DeviceLoopScanNotActive:
                    s = "device automation loop active but device is not in scanning state";
                    break;
                // Unknown is listed explicitly even though default gives the same text. A named
                // Unknown code and any unlisted value therefore produce identical messages and
                // can't be told apart by text alone.
                case CuResult.Unknown:
                    s = "Unknown error";
                    break;
                // Catches any numeric value that is not one of the cases above, including values
                // that arrive through the eCuErrorCodes cast in ChameleonException. A new CuResult
                // member added without its own case silently falls here and reports "Unknown
                // error".
                default:
                    s = "Unknown error";
                    break;
            }

            // A single return after the switch keeps one exit point. Every path reaches it with s
            // already set.
            return s;
        }

        /// <summary>
        /// Masks with 255 and casts to byte, keeping only the low 8 bits of the enum's numeric
        /// value and discarding all higher bits. For example, a value of 0x0218 yields 0x18, which
        /// is 24.
        /// </summary>
        public static byte ConvertImageColorDepthToBpp(ImageColorDepthType depthType) => (byte)(depthType & (ImageColorDepthType)255);
    }

    /// <summary>
    /// Defines the <see cref="ChameleonException" />
    /// </summary>
    public class ChameleonException : Exception
    {
        /// <summary>
        /// Gets the ErrorCode
        /// </summary>
        public CuResult ErrorCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChameleonException"/> class.
        /// </summary>
        /// <param name="result">The result<see cref="CuResult"/></param>
        public ChameleonException(CuResult result) : base(ChameleonTypesDetails.GetErrorDescrition(result))
        {
            // Assigned after the base constructor has already fixed Message from the same code, so
            // Message and ErrorCode always describe the same result. The private setter keeps
            // ErrorCode from changing afterwards.
            ErrorCode = result;
            // Logging happens at construction, not when the exception is thrown, so creating an
            // instance without throwing it still writes an entry. The interpolation prints the
            // enum member name, or the bare number when the value is not a defined CuResult
            // member.
            Log.Write(Log.MFNAMECLASS(), Log.VERBOSITY_ERRORS, $"->Exception:{result}");
        }

        /// <summary>
        /// The cast only reinterprets the numeric value, so it is correct only where eCuErrorCodes
        /// and CuResult share numbering. A value with no matching CuResult member still gets stored
        /// as-is in ErrorCode, but its message comes from the default branch, "Unknown error".
        /// </summary>
        public ChameleonException(eCuErrorCodes errorCode) : this((CuResult)errorCode)
        {
        }
    }
}

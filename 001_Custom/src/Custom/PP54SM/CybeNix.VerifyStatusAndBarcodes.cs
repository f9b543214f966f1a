/*
 * Forwards ticket verification, status reads, output control and barcode queries to matching
 * PrnCom_ methods on landaBex, passing the instance's commLayer, printerData and comunicationPort
 * along with the request. Each method that calls landaBex runs the same steps in order: a
 * LevelFatal entry, a LevelWarning entry that includes the arguments where there are any, the
 * device call, failure mapping, then a closing LevelFatal entry. A failed CommResult is turned
 * into an exception before any result is read, so callers either get data or catch
 * CybeNixException or GalriToErrorException. The two Class variants reuse the byte-array readers
 * and wrap their output in a status object.
 */
using System.Collections.Generic;
using App.Logging;
using Custom.PP54SM.Communication;
using Custom.PP54SM.Printer;

namespace Custom.PP54SM
{
    public partial class CybeNix
    {
        /// <summary>
        /// Sends the feed, orientation and offset to the device and returns nothing, so success is
        /// signalled only by the absence of an exception.
        /// </summary>
        public void VerifyTicket(FeedBeforePrinting feed, LayoutOrientation orientation, int offset)
        {
            CommResult response;
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952607, '\u009C', 8));
            // The arguments go into the warning entry in the order feed, orientation, offset; if
            // the fetched format string referenced more than three placeholders, string.Format
            // would throw FormatException before the device is contacted.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(CommunicationPorts.ComPortUsb.Create(800650092, null, 6), feed.ToString(), orientation.ToString(), offset));

            // response.returnObj does double duty: it holds the error object on failure and the
            // device layer's result on success, which VerifyTicket ignores.
            response = landaBex.PrnCom_VerifyTicket(commLayer, printerData, comunicationPort, feed, orientation, offset);
            // Only the success flag decides the branch, and returnObj is inspected for an error
            // only when that flag is false.
            if (!response.success)
            {
                if (response.returnObj == null)
                {
                    // A failed call with no returnObj carries no device detail, so a plain
                    // CybeNixException is raised.
                    throw new CybeNixException();
                }

                // GetType() matches the exact type only, so a subclass of CybeNixException is
                // not rethrown here and falls through to the generic exception below.
                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                // Only a GalriToErrorException is passed on as it is; any other failure object
                // is replaced by a plain CybeNixException and its content is lost.
                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            // Reached only when response.success is true, so no closing entry is logged for a
            // failed call.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(8, 291403734, 'u', '·'));
        }

        /// <summary>
        /// Reads the general status as raw bytes, and GetPrinterStatusClass builds on it, so any
        /// change to its error handling changes that method too.
        /// </summary>
        public byte[] GetPrinterStatus()
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952597, 'n', 2));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToIOStatus.DecodeString(1334952205, 'ì', 3));

            CommResult response;
            // PrnCom_GetPrinterStatusGen takes no arguments beyond the shared connection state,
            // which is why the warning entry above logs none.
            response = landaBex.PrnCom_GetPrinterStatusGen(commLayer, printerData, comunicationPort);
            if (!response.success)
            {
                // Failures map the same way as in VerifyTicket: null, an exact CybeNixException,
                // an exact GalriToErrorException, and anything else becomes a new
                // CybeNixException.
                if (response.returnObj == null)
                {
                    throw new CybeNixException();
                }

                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            // The cast expects a successful returnObj to be a byte[]; a null passes through as
            // null, and any other type throws InvalidCastException rather than a device exception.
            byte[] ret = (byte[])response.returnObj;
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(8, 291403734, '¥', '÷'));
            return ret;
        }

        /// <summary>
        /// Wraps the general status bytes in a GalriToStatus object.
        /// </summary>
        public GalriToStatus GetPrinterStatusClass()
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952599, '»', 0));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToStatus.LookupCachedLabel(1664755528, 6, 15L));

            GalriToStatus ret;
            // The raw status bytes come from GetPrinterStatus, so every device failure surfaces
            // here as the same exceptions before any GalriToStatus is built.
            ret = new GalriToStatus(GetPrinterStatus());
            // Written only after the GalriToStatus constructor returns, so an exception from that
            // constructor also skips this entry.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(6, 291403736, '\u0081', '}'));
            return ret;
        }

        /// <summary>
        /// Follows the same steps as GetPrinterStatus but calls PrnCom_GetPrinterStatusIo, and its
        /// bytes are what GetIOStatusClass wraps.
        /// </summary>
        public byte[] GetIOStatus()
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952593, '\u008C', 6));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, CommPortSettings.ResolveStringEntry(4, 291403247, '\u0084', '\u008A'));

            CommResult response;
            response = landaBex.PrnCom_GetPrinterStatusIo(commLayer, printerData, comunicationPort);
            if (!response.success)
            {
                if (response.returnObj == null)
                {
                    throw new CybeNixException();
                }

                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            // The same byte[] cast rule applies here: a null passes through, and a different type
            // throws InvalidCastException.
            byte[] ret = (byte[])response.returnObj;
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(2, 291403740, 'å', 'ð'));

            return ret;
        }

        /// <summary>
        /// Wraps the input/output status bytes in a GalriToIOStatus object.
        /// </summary>
        public GalriToIOStatus GetIOStatusClass()
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952593, ')', 6));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToStatus.LookupCachedString('Û', typeof(CommunicationPorts.ComPortSerial.COMMTIMEOUTS), 4, 2074027564));

            GalriToIOStatus ret;
            // Device failures from GetIOStatus propagate unchanged, so the GalriToIOStatus
            // constructor only ever sees a successful response.
            ret = new GalriToIOStatus(GetIOStatus());
            // Logged only once both GetIOStatus and the GalriToIOStatus constructor have
            // succeeded.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(0, 291403742, ' ', '¯'));
            return ret;
        }

        /// <summary>
        /// The Output Status Commands are responsible for handling the signal outputs of the devices. Use this Command to set an output on the device.
        /// </summary>
        /// <param name="outputPin">Sets the output being handled</param>
        /// <param name="state">Sets the new output state</param>
        /// <param name="timeout">Sets the output timeout</param>
        public void SetIOStatus(OutputStatus outputPin, OutputState state, int timeout)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952599, '¨', 0));
            // The pin, state and timeout are logged in that order before the command is sent, so
            // this entry exists even when the call then fails.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(CommunicationPorts.ComPortUsb.Create(800650414, null, 4), outputPin.ToString(), state.ToString(), timeout));

            CommResult response;
            // timeout is passed through unchecked, so zero, negative or very large values reach
            // PrnCom_SetStatusIo exactly as given.
            response = landaBex.PrnCom_SetStatusIo(commLayer, printerData, comunicationPort, outputPin, state, timeout);
            if (!response.success)
            {
                if (response.returnObj == null)
                {
                    throw new CybeNixException();
                }

                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            // As in the other void commands, completion is reported only by not throwing.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(2, 291403740, 'k', 'E'));
        }

        /// <summary>
        /// Set the search area for the barcode parameters.
        /// </summary>
        /// <param name="searchAreaSettings">Search area sizes</param>
        public void SetBarcodeSearchArea(SearchAreaSettings searchAreaSettings)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952598, 'î', 1));
            // The settings are logged through their own ToString, so the entry shows whatever that
            // method formats.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(GalriToIOStatus.DecodeString(1334952307, 'Z', 0), searchAreaSettings.ToString()));

            CommResult response;
            // The settings object is forwarded as given, and no size or range check happens on
            // this side.
            response = landaBex.PrnCom_SetBarcodeSearchArea(commLayer, printerData, comunicationPort, searchAreaSettings);
            if (!response.success)
            {
                if (response.returnObj == null)
                {
                    throw new CybeNixException();
                }

                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(4, 291403738, '(', '®'));
        }

        /// <summary>
        /// Returns the number of barcodes for each area
        /// </summary>
        /// <param name="nCis">Specifies the cis reader.</param>
        public byte[] GetNumberOfBarcodeForEachArea(CISReader nCis)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952592, '\u000E', 7));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(GalriToStatus.LookupCachedLabel(1664755560, 3, 10L), nCis.ToString()));

            CommResult response;
            // The returned array is not checked, so its length and its per-area values are exactly
            // what the device layer produced for the chosen reader.
            response = landaBex.PrnCom_GetNumberOfBarcodeForEachArea(commLayer, printerData, comunicationPort, nCis);
            if (!response.success)
            {
                if (response.returnObj == null)
                {
                    throw new CybeNixException();
                }

                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            // This closing entry is written before the cast in the return below, so a bad result
            // can still follow a logged success.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(5, 291403739, '\u008A', '_'));

            // A null returnObj yields null here, and a non-byte[] object throws
            // InvalidCastException after the closing entry.
            return (byte[])response.returnObj;
        }

        /// <summary>
        /// Returns the barcodes present in the selected area and type.
        /// </summary>
        /// <param name="nCis">Specifies the cis reader.</param>
        /// <param name="roi">Specifies the area to search.</param>
        /// <param name="nBarcode">Specifies the barcodes to search for.</param>
        public List<BarcodeData> GetBarcodeInfo(CISReader nCis, SearchArea roi, BarcodesIDToSearch nBarcode)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952599, ')', 0));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(CommPortSettings.ResolveStringEntry(3, 291403263, ':', 'Ñ'), nCis.ToString(), roi.ToString(), nBarcode.ToString()));

            CommResult response;
            // roi and nBarcode are passed straight to PrnCom_GetBarcode, and the list it produces
            // is returned by reference without filtering.
            response = landaBex.PrnCom_GetBarcode(commLayer, printerData, comunicationPort, nCis, roi, nBarcode);
            if (!response.success)
            {
                if (response.returnObj == null)
                {
                    throw new CybeNixException();
                }

                if (response.returnObj.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)response.returnObj;

                if (response.returnObj.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)response.returnObj;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(2, 291403740, '\u00AD', '.'));

            // As with the byte arrays, a null returnObj returns null and a different type throws
            // InvalidCastException, both after the closing entry was written.
            return (List<BarcodeData>)response.returnObj;
        }
    }
}

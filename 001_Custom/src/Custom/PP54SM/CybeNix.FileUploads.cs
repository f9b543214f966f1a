/*
 * Each public method passes one request to the printer through the matching landaBex PrnCom_ call,
 * sending the shared commLayer, printerData and comunicationPort members of this partial class
 * along with the caller's arguments. Every method follows the same order: it logs entry, logs the
 * request, makes the call, turns a failed CommResult into an exception, and then logs completion.
 * The three methods that take an object number reject values above 99 before logging the request
 * or touching the port. No method returns a value, so a caller knows it succeeded only because no
 * exception was thrown. None of these methods assigns the shared members; they only read them.
 */
using App.Logging;
using Custom.PP54SM.CommunicationPorts;
using Custom.PP54SM.Communication;
using Custom.PP54SM.Printer;

namespace Custom.PP54SM
{
    public partial class CybeNix
    {
        /// <summary>
        /// fileName is not checked here; it is written into the request log and handed unchanged to
        /// PrnCom_ShowLCDImage, so any null or empty name goes through to that call.
        /// </summary>
        public void ShowImageOnLCD(string fileName)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952593, '\u0012', 6));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(CommPortSettings.ResolveStringEntry(0, 291402851, 'Ú', 'ð'), fileName));

            // The call runs synchronously, and its CommResult is the only source of success or
            // failure; the completion log below is written only when Success is true.
            CommResult result = landaBex.PrnCom_ShowLCDImage(commLayer, printerData, comunicationPort, fileName);
            // The failure is rethrown only when it is exactly one of the two typed exceptions;
            // every other case becomes a plain CybeNixException.
            if (!result.Success)
            {
                // A failed result that carries no Error still throws, so a failure is never
                // silently treated as success.
                if (result.Error == null)
                    throw new CybeNixException();
                // Exact type comparison, not "is": an exception derived from CybeNixException
                // does not match here and falls through to the generic throw below.
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                // The stored exception object is rethrown, so its message and data reach the
                // caller, but throwing it here replaces its stack trace with this throw site.
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                // Any other error type, including subclasses of the two types above, is replaced
                // by a fresh CybeNixException with no inner exception, so the original details do
                // not reach the caller.
                throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(7, 291403737, 'i', '\u0010'));
        }

        /// <summary>
        /// ObjectNumber is bounded only from above: 100 is rejected, 99 passes, and a negative
        /// value such as -1 reaches PrnCom_SaveFontFile unchanged. ObjectData is not checked here.
        /// </summary>
        public void SaveFontFile(int ObjectNumber, byte[] ObjectData)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952596, '^', 3));
            // The check runs before the request log and the port call, so a rejected number causes
            // no I/O, and its log line records both the number and the error code.
            if (ObjectNumber > 99)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedString('v', typeof(ResourceEntry), 1, 2074027545), ObjectNumber, CybeNixException.CybeNixError.ERR_COMMANDPAR));
                // Unlike the generic throws below, this exception carries ERR_COMMANDPAR, so a
                // caller can tell a parameter rejected here apart from a failure reported by the
                // communication call.
                throw new CybeNixException(CybeNixException.CybeNixError.ERR_COMMANDPAR);
            }
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(ComPortUsb.Create(800650303, null, 5), ObjectNumber));

            CommResult result = landaBex.PrnCom_SaveFontFile(commLayer, printerData, comunicationPort, ObjectNumber, ObjectData);
            // The same translation as in ShowImageOnLCD: no Error or an unmatched type gives a
            // plain CybeNixException, and the two exact types are rethrown.
            if (!result.Success)
            {
                if (result.Error == null)
                    throw new CybeNixException();
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(3, 291403741, '0', 'Ú'));
        }

        /// <summary>
        /// Uses the same 0–99 rule and failure handling as SaveFontFile, but sends the data through
        /// PrnCom_SaveTicketLogoFile.
        /// </summary>
        public void SaveTicketLogoFile(int ObjectNumber, byte[] ObjectData)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952592, 'i', 7));
            // For example, ObjectNumber 150 is logged with ERR_COMMANDPAR and thrown before
            // PrnCom_SaveTicketLogoFile is reached.
            if (ObjectNumber > 99)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedString('.', typeof(ComPortSerial.DtrControl), 6, 2074027550), ObjectNumber, CybeNixException.CybeNixError.ERR_COMMANDPAR));
                throw new CybeNixException(CybeNixException.CybeNixError.ERR_COMMANDPAR);
            }
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(GalriToIOStatus.DecodeString(1334952350, '´', 8), ObjectNumber));

            CommResult result = landaBex.PrnCom_SaveTicketLogoFile(commLayer, printerData, comunicationPort, ObjectNumber, ObjectData);
            if (!result.Success)
            {
                if (result.Error == null)
                    throw new CybeNixException();
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(3, 291403741, '\u001B', 'Ð'));
        }

        /// <summary>
        /// Takes no object number, so there is no range check; the whole payload is logged and
        /// sent.
        /// </summary>
        public void SaveScript(byte[] ObjectData)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952607, 'c', 8));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToIOStatus.DecodeString(1334952424, 'À', 1));
            // The full payload is hex-encoded into the log before the send, so both the conversion
            // time and the log entry grow with the length of ObjectData.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, string.Format(GalriToIOStatus.DecodeString(1334952422, '%', 1), ByteConverter.ToHex(ObjectData)));

            CommResult result = landaBex.PrnCom_SaveScript(commLayer, printerData, comunicationPort, ObjectData);
            if (!result.Success)
            {
                if (result.Error == null)
                    throw new CybeNixException();
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(1, 291403743, '~', '²'));
        }

        /// <summary>
        /// Uses the same upper bound of 99 as the other logo and font uploads, checked before any
        /// logging of the request or port access.
        /// </summary>
        public void SaveDisplayLogoFile(int ObjectNumber, byte[] ObjectData)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952607, '\u0083', 8));
            if (ObjectNumber > 99)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedString('/', typeof(LCDMessagePosition), 5, 2074027549), ObjectNumber, CybeNixException.CybeNixError.ERR_COMMANDPAR));
                throw new CybeNixException(CybeNixException.CybeNixError.ERR_COMMANDPAR);
            }
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, string.Format(CommPortSettings.ResolveStringEntry(3, 291402872, 'T', 'â'), ObjectNumber));

            // The failure handling is the same as in the other methods, so callers see the same
            // two exact exception types from every upload.
            CommResult result = landaBex.PrnCom_SaveDisplayLogoFile(commLayer, printerData, comunicationPort, ObjectNumber, ObjectData);
            if (!result.Success)
            {
                if (result.Error == null)
                    throw new CybeNixException();
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(3, 291403741, '\u009E', 'f'));
        }

        /// <summary>
        /// Follows the SaveScript pattern: there is no parameter check, the payload is logged in
        /// hex, and then it is sent.
        /// </summary>
        public void SaveLayout(byte[] ObjectData)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952598, '½', 1));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, CommPortSettings.ResolveStringEntry(8, 291402775, '\u0002', '0'));
            // Hex-encoding each byte as two characters means a 1,000-byte layout gives about 2,000
            // characters in this one log entry.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, string.Format(CommPortSettings.ResolveStringEntry(0, 291402797, 'Z', '='), ByteConverter.ToHex(ObjectData)));

            CommResult result = landaBex.PrnCom_SaveLayout(commLayer, printerData, comunicationPort, ObjectData);
            if (!result.Success)
            {
                if (result.Error == null)
                    throw new CybeNixException();
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(5, 291403739, '\u001B', '_'));
        }

        /// <summary>
        /// Sends raw data with no validation; the size of the array is limited only by what
        /// PrnCom_SendPrintData and the port accept.
        /// </summary>
        public void SendPrintData(byte[] ObjectData)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952595, 'Ô', 4));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToStatus.LookupCachedString('\u0082', typeof(Response), 0, 2074026413));
            // The whole print buffer is hex-encoded here on every call, even before the send, so
            // large jobs spend time building the log text first.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, string.Format(GalriToStatus.LookupCachedString('\u009D', typeof(SearchAreaSettings), 2, 2074026429), ByteConverter.ToHex(ObjectData)));

            // If this call fails, the exception prevents the completion log below, so a missing
            // completion entry in the log marks a failed send.
            CommResult result = landaBex.PrnCom_SendPrintData(commLayer, printerData, comunicationPort, ObjectData);
            if (!result.Success)
            {
                if (result.Error == null)
                    throw new CybeNixException();
                if (result.Error.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)result.Error;
                if (result.Error.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)result.Error;
                throw new CybeNixException();
            }

            // Reached only when Success is true; this entry is the last step and marks that the
            // data was sent.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(2, 291403740, 'j', '+'));
        }
    }
}

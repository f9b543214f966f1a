/*
 * Deletes stored objects from the printer: single fonts, ticket logos and display logos chosen by
 * number, or all fonts, ticket logos, layouts and display logos, or the script file, in one call
 * each. Every public method follows the same sequence: write an entry log line, check the number
 * where one is given, log the request, call the matching PrnCom_ method on landaBex, then turn a
 * failed CommResult into an exception. Each printer call receives the same three instance members,
 * commLayer, printerData and comunicationPort, which belong to the wider partial class. The
 * methods keep no state of their own; everything they need comes from those members and the
 * argument. The closing log line is written only after a successful call, so a missing exit entry
 * in the log points to a thrown error.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using App.Logging;

namespace Custom.PP54SM
{
    public partial class CybeNix
    {
        #region DeleteFont
        /// <summary>
        /// Method to delete fonts from the printer
        /// </summary>
        /// <param name="ObjectNumber">Unique font object's identifier [0-99]</param>
        public void DeleteFont(int ObjectNumber)
        {
            // Holds the outcome of the printer call; only its Success flag and its Exception are
            // read afterwards.
            CommResult cRes;
            // Entry log line, written before any check, so even a rejected call leaves a trace.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952594, '>', 5));

            //Checking input variables
            if (ObjectNumber > 99)
            {
                // Both the rejected value and the ERR_COMMANDPAR code go into the formatted
                // message, so the log shows which number failed and why.
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.FormatMessage(GalriToStatus.LookupCachedString(';', typeof(Custom.PP54SM.CommunicationPorts.ComPortUsb.WaitForSO), 3, 2074027547), (object)ObjectNumber, (object)Custom.PP54SM.CybeNixException.CybeNixError.ERR_COMMANDPAR, 755, 714));
                // Only the upper bound is tested: ObjectNumber 100 is logged and thrown here with
                // nothing sent to the printer, while 99 passes on to the call below.
                throw new Custom.PP54SM.CybeNixException(Custom.PP54SM.CybeNixException.CybeNixError.ERR_COMMANDPAR);
            }

            // Logs the requested object number before the device call, so a later failure can be
            // tied to the object it concerned.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, Custom.PP54SM.CommunicationPorts.SerialDevice.FormatString(GalriToIOStatus.DecodeString(1334953519, 'Í', 1), (object)ObjectNumber, 'Ͻ', 1007));

            // The result of the delete is read from the returned CommResult; the checks below
            // decide whether this method returns normally.
            cRes = landaBex.PrnCom_DeleteFont(commLayer, printerData, comunicationPort, ObjectNumber);

            // Only a failed result is mapped. A CybeNixException or GalriToErrorException
            // is rethrown as is, and anything else becomes a bare CybeNixException. The type
            // test is exact, so a subclass of either type also falls to the bare exception.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Exit log line, reached only when cRes.Success is true, because every failed result
            // throws above.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(7, 291403737, '\u0014', 'N'));
        }

        #endregion


        #region DeleteTicketLogo
        /// <summary>
        /// Method to delete ticket logos from the printer
        /// </summary>
        /// <param name="ObjectNumber">Unique ticket logo object's identifier [0-99]</param>
        public void DeleteTicketLogo(int ObjectNumber)
        {
            // Same structure as DeleteFont, but the delete targets a ticket logo slot.
            CommResult cRes;
            // Entry log line, written before validation.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952593, 'µ', 6));

            //Checking input variables
            if (ObjectNumber > 99)
            {
                // Records the out-of-range number together with ERR_COMMANDPAR before throwing.
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.FormatMessage(GalriToStatus.LookupCachedString(')', typeof(Custom.PP54SM.Printer.LandaBex.SupportedModels), 6, 2074027550), (object)ObjectNumber, (object)Custom.PP54SM.CybeNixException.CybeNixError.ERR_COMMANDPAR, 475, 482));
                // A value of 100 or more stops here and nothing is sent; numbers up to 99 reach
                // the printer call.
                throw new Custom.PP54SM.CybeNixException(Custom.PP54SM.CybeNixException.CybeNixError.ERR_COMMANDPAR);
            }

            // Logs which ticket logo number is about to be deleted.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, Custom.PP54SM.CommunicationPorts.SerialDevice.FormatString(GalriToStatus.LookupCachedLabel(1664755654, 1, 8L), (object)ObjectNumber, 'ǝ', 463));

            // The result of the ticket logo delete comes back as a CommResult, not as a return
            // value of this method.
            cRes = landaBex.PrnCom_DeleteTicketLogo(commLayer, printerData, comunicationPort, ObjectNumber);

            // Mapped the same way as in DeleteFont: a null Exception or any type other than
            // exactly CybeNixException or GalriToErrorException becomes a bare CybeNixException.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Written only on success.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(0, 291403742, 'Ë', 'ø'));
        }
        #endregion


        #region DeleteDisplayLogo
        /// <summary>
        /// Method to delete a display logo from the printer
        /// </summary>
        /// <param name="ObjectNumber">Unique display logo object's identifier [0-99]</param>
        public void DeleteDisplayLogo(int ObjectNumber)
        {
            // Same structure as DeleteFont, applied to a display logo slot.
            CommResult cRes;
            // Entry log line, before the range check.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952607, '\u0096', 8));

            //Checking input variables
            if (ObjectNumber > 99)
            {
                // Logs the bad number and the ERR_COMMANDPAR code ahead of the throw.
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.FormatMessage(GalriToStatus.LookupCachedString('þ', typeof(LabelText), 5, 2074027549), (object)ObjectNumber, (object)Custom.PP54SM.CybeNixException.CybeNixError.ERR_COMMANDPAR, 800, 793));
                // For example, ObjectNumber 150 ends here with ERR_COMMANDPAR and no device
                // traffic.
                throw new Custom.PP54SM.CybeNixException(Custom.PP54SM.CybeNixException.CybeNixError.ERR_COMMANDPAR);
            }

            // Logs the display logo number before the delete is requested.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, Custom.PP54SM.CommunicationPorts.SerialDevice.FormatString(Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(1, 291402945, '\u000E', '´'), (object)ObjectNumber, '+', 57));

            // The delete result for one display logo is returned as a CommResult.
            cRes = landaBex.PrnCom_DeleteDisplayLogo(commLayer, printerData, comunicationPort, ObjectNumber);

            // Same failure mapping as DeleteFont; only the two exact exception types survive
            // unchanged.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Reached only after a successful delete.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(0, 291403742, 'D', 'c'));
        }
        #endregion


        #region DeleteAllFonts
        /// <summary>
        /// Method to delete all fonts from the printer
        /// </summary>
        public void DeleteAllFonts()
        {
            // No argument is taken, so there is no validation step between the two opening log
            // lines and the printer call.
            CommResult cRes;
            // Entry log line.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952597, 'ü', 2));
            // Logs the request before contacting the printer.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(8, 291402978, '\u0019', '»'));

            // A single call asks the printer to remove every font.
            cRes = landaBex.PrnCom_DeleteAllFonts(commLayer, printerData, comunicationPort);

            // Any failure is turned into one of the two exception types, as in DeleteFont.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Exit log line, only on success.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(6, 291403736, 'ô', 'Ò'));
        }
        #endregion


        #region DeleteAllTicketLogos
        /// <summary>
        /// Method to delete all ticket logos from the printer
        /// </summary>
        public void DeleteAllTicketLogos()
        {
            // No argument, so no range check; the flow is log, call, map the result, log.
            CommResult cRes;
            // Entry log line.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952598, 'o', 1));
            // Logs the request before the printer call.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToStatus.LookupCachedString('\u0007', typeof(Custom.PP54SM.CommunicationPorts.ComPortSerial.PurgeComValues), 7, 2074026382));

            // A single call asks the printer to remove every ticket logo.
            cRes = landaBex.PrnCom_DeleteAllTicketLogos(commLayer, printerData, comunicationPort);

            // Same result mapping as DeleteFont.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Written only when the call succeeded.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(7, 291403737, '\u001F', ']'));
        }
        #endregion


        #region DeleteAllLayouts
        /// <summary>
        /// Method to delete all layouts from the printer
        /// </summary>
        public void DeleteAllLayouts()
        {
            // No argument and no validation; the flow matches the other delete-all methods.
            CommResult cRes;
            // Entry log line.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952596, 'C', 3));
            // The log text here comes from a ComPortUsb.Create call rather than the string helpers
            // used elsewhere; it is only passed to LogWorker.Write.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650335, null, 1));

            // A single call asks the printer to remove every layout.
            cRes = landaBex.PrnCom_DeleteAllLayouts(commLayer, printerData, comunicationPort);

            // Same result mapping as DeleteFont.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Exit log line, only on success.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(0, 291403742, 'ò', '\u0085'));
        }
        #endregion

        #region DeleteScriptFile
        /// <summary>
        /// Method to delete script file
        /// </summary>
        public void DeleteScriptFile()
        {
            // Takes no argument; the script file is not chosen by number, so there is nothing to
            // validate.
            CommResult cRes;
            // Entry log line.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952595, 'D', 4));
            // Logs the request before the printer call.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToIOStatus.DecodeString(1334953472, '\u00AD', 0));

            // Asks the printer to delete the script file through the same three shared members.
            cRes = landaBex.PrnCom_DeleteScriptFile(commLayer, printerData, comunicationPort);

            // Same result mapping as DeleteFont.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Reached only after a successful delete.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(3, 291403741, 'j', '\u001B'));
        }
        #endregion

        #region DeleteAllDisplayLogos
        /// <summary>
        /// Method to delete all display logos from the printer
        /// </summary>
        public void DeleteAllDisplayLogos()
        {
            // No argument and no validation; same log, call, map and log flow as the other
            // delete-all methods.
            CommResult cRes;
            // Entry log line.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952598, '\u0019', 1));
            // Logs the request before the printer call.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, GalriToStatus.LookupCachedLabel(1664755608, 6, 12L));

            // A single call asks the printer to remove every display logo.
            cRes = landaBex.PrnCom_DeleteAllDisplayLogos(commLayer, printerData, comunicationPort);

            // Same result mapping as DeleteFont; a failure never reaches the exit log line.
            if (!cRes.Success)
                if (cRes.Exception == null)
                    throw new CybeNixException();
                else if (cRes.Exception.GetType() == typeof(CybeNixException))
                    throw (CybeNixException)cRes.Exception;
                else if (cRes.Exception.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)cRes.Exception;
                else
                    throw new CybeNixException();

            // Exit log line, written only on success.
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(8, 291403734, 'i', '¸'));
        }
        #endregion
    }
}

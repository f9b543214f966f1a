/*
 * Sends printer commands for a reset, paper unload, ticket park and resume, frontal load and
 * ticket print, each through landaBex using the shared commLayer, printerData and comunicationPort
 * fields. Every method turns a failed CommResult into a thrown CybeNixException or
 * GalriToErrorException. Only ResetDevice coordinates with the background events thread: it stops
 * the thread, resets, reconnects, reopens the port and restarts the thread. Each of those steps is
 * bracketed by spinning on TryTakeComm and then writing UNLOCK into LandaBex.usingResourceComm.
 */
using System.Threading;

using App.Logging;
using Custom.PP54SM.Printer;
using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;

namespace Custom.PP54SM
{
    public partial class CybeNix
    {
        /// <summary>
        /// The work runs in a fixed order: stop the events thread, send the reset with
        /// ejectDirection, wait, reconnect within reconnectTimeout, reopen the port, wait again,
        /// and restart the events thread. It blocks for at least seven seconds on the two fixed
        /// sleeps, plus whatever TryToReconnect takes.
        /// </summary>
        public void ResetDevice(EjectDirectionAfterReset ejectDirection, int reconnectTimeout)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Entering into ResetDevice method");
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, string.Format("Executing PrnCom_ResetDevice command ejectDirection={0} reconnectTimeout={1}", ejectDirection, reconnectTimeout));
            CommResult status;

            // Holds the result of reopening the port after the reconnect. False makes the method
            // throw ERR_PRNNOTFOUND.
            bool openDevice = false;

            // SpinUntil busy-waits with no timeout until TryTakeComm returns true. The flag is
            // released as soon as the events thread is stopped, so the reset command itself is
            // sent without holding it.
            SpinWait.SpinUntil(() => TryTakeComm());
            StopSearchingEventsThread();
            Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);

            // Sent only after StopSearchingEventsThread has returned.
            status = landaBex.PrnCom_ResetDevice(commLayer, printerData, comunicationPort, ejectDirection);

            if (status.WasOk == false)
            {
                // A failed result carries its cause in ReturnedValue. A null value, or any type
                // other than the two printer exception types, becomes a plain
                // CybeNixException, so callers only ever see those two types.
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                // The checks compare exact runtime types. An instance of a class derived from
                // either exception type matches neither branch and is replaced by a new plain
                // CybeNixException.
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            // A fixed 5000 ms pause between the reset command and the first reconnect attempt.
            Thread.Sleep(5000);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "starting TryToReconnect");
            // The result replaces the reset status, so from here on failures describe the
            // reconnect rather than the reset.
            status = TryToReconnect(comunicationPort, reconnectTimeout);

            if (status.WasOk == false)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "TryToReconnect was with error");
                // Unlike the reset failure above, a reconnect failure calls DisconnectDevice
                // before mapping ReturnedValue to an exception in the same way.
                DisconnectDevice();
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            SpinWait.SpinUntil(() => TryTakeComm());
            // commLayer and comunicationPort are passed by ref, so OpenCommunicationPort can
            // replace the fields the events thread and later commands use. This happens while the
            // comm flag is held.
            openDevice = landaBex.OpenCommunicationPort(ref commLayer, ref comunicationPort);
            Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);

            // If the port does not open, the method throws here and the events thread is not
            // restarted.
            if (!openDevice)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.ErrorCategory, "Mark 1" + CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
                throw new CybeNixException(CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "USB connection opened succesfuly");
            // A fixed 2000 ms pause between opening the port and restarting the events thread.
            Thread.Sleep(2000);

            SpinWait.SpinUntil(() => TryTakeComm());
            // Restarted with the commLayer and comunicationPort values that OpenCommunicationPort
            // may have just replaced.
            StartSearchingEventsThread(commLayer, printerData, comunicationPort);
            Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Leaving ResetDevice method");
        }

        /// <summary>
        /// Sends one unload command for feederNumber. Unlike ResetDevice, it does not take the comm
        /// flag or touch the events thread. A failed result is mapped to the same two exception
        /// types.
        /// </summary>
        public void UnloadPaper(FeederNumber feederNumber)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Entering into UnloadPaper method");
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "Executing PrnCom_UnloadPaper command feederNumber=" + feederNumber);
            CommResult status;
            status = landaBex.PrnCom_UnloadPaper(commLayer, printerData, comunicationPort, feederNumber);
            if (status.WasOk == false)
            {
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Leaving UnloadPaper method");
        }
        /// <summary>
        /// Sends one park command for parkChannel with the same failure mapping and no comm flag.
        /// The detail log writes the channel under the label ejectDirection.
        /// </summary>
        public void ParkTicket(ParkChannel parkChannel)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Entering into ParkTicket method");
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "Executing PrnCom_ParkTicket command ejectDirection=" + parkChannel);
            CommResult status;
            status = landaBex.PrnCom_ParkTicket(commLayer, printerData, comunicationPort, parkChannel);
            if (status.WasOk == false)
            {
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Leaving ParkTicket method");
        }
        /// <summary>
        /// Sends the resume command for parkChannel, the counterpart to ParkTicket, with the same
        /// structure and failure mapping.
        /// </summary>
        public void ResumeTicket(ParkChannel parkChannel)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Entering into ResumeTicket method");
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "Executing PrnCom_ResumeTicket command ejectDirection=" + parkChannel);
            CommResult status;
            status = landaBex.PrnCom_ResumeTicket(commLayer, printerData, comunicationPort, parkChannel);
            if (status.WasOk == false)
            {
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Leaving ResumeTicket method");
        }

        /// <summary>
        /// Sends one frontal-load command with loadMode. The failure mapping matches the other
        /// single-command methods.
        /// </summary>
        public void FrontalLoad(FrontalLoadMode loadMode)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Entering into FrontalLoad method");
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, "Executing PrnCom_FrontalLoad command ejectDirection=" + loadMode);
            CommResult status;
            status = landaBex.PrnCom_FrontalLoad(commLayer, printerData, comunicationPort, loadMode);
            if (status.WasOk == false)
            {
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Leaving FrontalLoad method");
        }
        /// <summary>
        /// Passes feed and orientation unchanged to PrnCom_PrintTicket. A failed result becomes a
        /// CybeNixException or GalriToErrorException exactly as in the other commands.
        /// </summary>
        public void PrintTicket(FeedBeforePrinting feed, LayoutOrientation orientation)
        {
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Entering into PrintTicket method");
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, string.Format("Executing PrnCom_PrintTicket command feed={0} orientation={1}", feed, orientation));
            CommResult status;
            status = landaBex.PrnCom_PrintTicket(commLayer, printerData, comunicationPort, feed, orientation);
            if (status.WasOk == false)
            {
                if (status.ReturnedValue == null)
                    throw new CybeNixException();
                if (status.ReturnedValue.GetType() == typeof(CybeNixException))
                {
                    throw (CybeNixException)status.ReturnedValue;
                }
                else if (status.ReturnedValue.GetType() == typeof(GalriToErrorException))
                    throw (GalriToErrorException)status.ReturnedValue;
                else
                    throw new CybeNixException();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, "Leaving PrintTicket method");
        }
    }
}

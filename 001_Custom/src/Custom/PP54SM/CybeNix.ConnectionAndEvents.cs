/*
 * Connects to the printer, waits for it to come back online, and passes printer events on to
 * subscribers. InitComm turns the port type and name into a CommPortSettings. DetectPrinterModel
 * then initializes the printer and replaces landaBex with a model-specific printer class. InitComm
 * next spins until it owns the shared communication lock, opens the port and releases the lock
 * with Interlocked.Exchange. TryToReconnect polls commLayer.IsDeviceOnline every 500 ms. Event
 * polling runs on a background thread, each found event is handled on its own BackgroundWorker,
 * and RaisePrinterEvent forwards event codes to printerEventHandler.
 */
using Custom.PP54SM.CommunicationPorts;
using System;
using System.Threading;
using Custom.PP54SM.Printer;
using Custom.PP54SM.Communication;
using System.Collections;
using Custom.PP54SM.Events;
using System.ComponentModel;
using Custom.PP54SM;
using App.Logging;

namespace Custom.PP54SM
{
    public partial class CybeNix
    {
        #region CommunicationWithPrinter
        /// <summary>
        /// Sends the clear command through the current landaBex, commLayer and comunicationPort, so
        /// InitComm must have succeeded first. On failure the error carried in StatInfo is
        /// rethrown, or a generic CybeNixException is thrown.
        /// </summary>
        public void ClearPrintDataBuffer()
        {
            CommResult ret;

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952593, '\u0010', 6));
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.DetailCategory, CommPortSettings.ResolveStringEntry(6, 291403003, 'v', '\u009B'));

            ret = landaBex.PrnCom_ClearPrintDataBuffer(commLayer, printerData, comunicationPort);
            if (ret.Status)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, CommPortSettings.ResolveStringEntry(2, 291403740, '§', '\u0088'));
                return;
            }

            // A failed result with no error object still surfaces as a generic CybeNixException.
            if (ret.StatInfo == null)
                throw new CybeNixException();

            // GetType equality is exact, so a subclass of either exception type matches neither
            // test and ends in the generic CybeNixException below.
            if (ret.StatInfo.GetType() == typeof(CybeNixException))
                throw (CybeNixException)ret.StatInfo;

            if (ret.StatInfo.GetType() == typeof(GalriToErrorException))
                throw (GalriToErrorException)ret.StatInfo;

            throw new CybeNixException();
        }

        /// <summary>
        /// The timeout is in milliseconds, and 0 means wait until the device is online or
        /// StopTryingToReconnect is set.
        /// </summary>
        internal CommResult TryToReconnect(CommPortSettings ctmp, int timeout)
        {
            CommResult ret = new CommResult(false);
            bool isDeviceOnline = false;
            bool Status = false;
            bool waitWithoutTimeout = false;

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952598, '\u008E', 1));

            if (timeout == 0)
                waitWithoutTimeout = true;

            // Elapsed time is measured on the wall clock, so a system clock change during the wait
            // shifts the deadline.
            var before = DateTime.Now;

            do
            {
                // Online state is checked before the deadline, so a device seen online on the last
                // pass still counts as success.
                isDeviceOnline = commLayer.IsDeviceOnline().Status;
                if (isDeviceOnline)
                {
                    Status = true;
                    ret = new CommResult(Status);
                    break;
                }

                if (waitWithoutTimeout)
                {
                    if (StopTryingToReconnect)
                    {
                        ret = new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                        break;
                    }
                }
                else
                {
                    var after = DateTime.Now;
                    TimeSpan TimeSpent = after - before;
                    // With timeout 2000, checks run at about 0, 500, 1000, 1500 and 2000 ms, and
                    // the fifth pass returns ERR_TIMEOUT_EXPIRED unless the device answered.
                    if (TimeSpent.TotalMilliseconds >= timeout)
                    {
                        ret = new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_TIMEOUT_EXPIRED));
                        break;
                    }
                }

                // The fixed interval means the wait can overrun the timeout by up to one sleep
                // plus one IsDeviceOnline call.
                Thread.Sleep(500);

            } while (true);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, CommPortSettings.ResolveStringEntry(4, 291403738, '1', '±'));

            return ret;
        }

        /// <summary>
        /// PrnCom_Init fills printerData and may adjust the port settings through ref. After a
        /// successful init the device is disconnected and landaBex is swapped: Pp54Model when
        /// Features.IsAligned() is false, PP54_DUAL_FEEDER otherwise. The caller must therefore
        /// reopen the port, as InitComm does.
        /// </summary>
        internal CommResult DetectPrinterModel(CommPortSettings comunicationPortTmp)
        {
            CommResult ret;

            ret = LandaBex.PrnCom_Init(commLayer, ref printerData, ref comunicationPortTmp);
            if (ret.Status == false)
                return ret;
            else
            {
                if (printerData.Features.IsAligned() == false)
                {
                    { DisconnectDevice(); }
                    landaBex = LandaBex.GetPrinterClass(LandaBex.SupportedModels.Pp54Model);

                    // A fresh success result is returned, so any StatInfo from PrnCom_Init is
                    // dropped.
                    return new CommResult(true);
                }
            }

            DisconnectDevice();            
            landaBex = LandaBex.GetPrinterClass(LandaBex.SupportedModels.PP54_DUAL_FEEDER);

            return new CommResult(true);
        }

        /// <summary>
        /// portName is a COM name, an IP address or a USB device name, depending on commPortType.
        /// portProperty is read only for ETHERNET, as the IP port.
        /// </summary>
        internal CommResult InitComm(ComPort.COMMPORTTYPE commPortType, string portName, uint portProperty)
        {
            CommResult ret = null;
            CommPortSettings comunicationPortTmp = null;

            comunicationPortTmp = new CommPortSettings();

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952593, '´', 6));

            switch (commPortType)
            {
                case ComPort.COMMPORTTYPE.SERIAL: comunicationPortTmp.CommPortType = ComPort.COMMPORTTYPE.SERIAL; comunicationPortTmp.CommComPortName = portName; break;
                case ComPort.COMMPORTTYPE.ETHERNET: comunicationPortTmp.CommPortType = ComPort.COMMPORTTYPE.ETHERNET; comunicationPortTmp.EthPortIPAddress = portName; comunicationPortTmp.EthPortIPPort = portProperty; break;
                case ComPort.COMMPORTTYPE.USB: comunicationPortTmp.CommPortType = ComPort.COMMPORTTYPE.USB; comunicationPortTmp.UsbPortCompleteName = portName;break;
            }

            // The temporary settings are tried first, so a failed detection leaves the previous
            // comunicationPort untouched.
            ret = DetectPrinterModel(comunicationPortTmp);
            if(ret.Status == false)
                return ret;

            comunicationPort = comunicationPortTmp;

            // SpinUntil has no timeout here and blocks until TryTakeComm succeeds. Both return
            // paths below write UNLOCK back.
            System.Threading.SpinWait.SpinUntil(TryTakeComm);

            if (landaBex.OpenCommunicationPort(ref commLayer, ref comunicationPort) == false)
            {
                // On success, the result returned is the one from DetectPrinterModel.
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.ErrorCategory, GalriToStatus.LookupCachedString('í', typeof(ComPortUsb.OVERLAPPED), 3, 2074026384) + CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
                Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);
                return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
            }

            Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.Category, CommPortSettings.ResolveStringEntry(3, 291403741, 'Ç', '\u008A'));

            return ret;
        }
        #endregion CommunicationWithPrinter

        #region Event
        /// <summary>
        /// Both wait handles are reset before the new thread starts, so a set state left by an
        /// earlier run is cleared before this thread can see it.
        /// </summary>
        internal void StartSearchingEventsThread(CommLayer commLayer, PrinterData printerData, CommPortSettings commPortSettings)
        {
            ArrayList ListArguments = null;

            threadSearchingEvents = new Thread(SearchEventsThread);
            // A background thread does not keep the process alive on exit.
            threadSearchingEvents.IsBackground = true;

            eventStopThreadSearchEvents.Reset();
            eventThreadSearchEventsStopped.Reset();

            // The order here must match the indexes read in SearchEventsThread, and
            // SearchEventsTime must be a boxed int for the (int) unboxing to succeed.
            ListArguments = new ArrayList();
            ListArguments.Add(commLayer);
            ListArguments.Add(printerData);
            ListArguments.Add(commPortSettings);
            ListArguments.Add(SearchEventsTime);

            threadSearchingEvents.Start(ListArguments);
        }
        internal void SearchEventsThread(object args)
        {            
            GetPrinterStatusThread((CommLayer)((ArrayList)args)[0], (PrinterData)((ArrayList)args)[1], (CommPortSettings)((ArrayList)args)[2],  (int)((ArrayList)args)[3]);;
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Each found event gets its own BackgroundWorker, so HandleWorkDoWork runs on a
        /// thread-pool thread with the event number as its argument. The completion handler does
        /// nothing.
        /// </summary>
        private void ccomlayer_PrinterEventFoundValue(object sender, GenericEventArgs eventArgs)
        {
            BackgroundWorker bw = new BackgroundWorker();

            bw.DoWork += new DoWorkEventHandler(HandleWorkDoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler( (object s, RunWorkerCompletedEventArgs args) => {return;} );

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.ErrorCategory, "---------SEARCH EVENT---------" + eventArgs.EventNumber);

            bw.RunWorkerAsync(eventArgs.EventNumber);
        }

        internal void RaisePrinterEvent(int eventCode)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot null it. Subscribers run synchronously on the calling thread.
            EventHandler<GenericEventArgs> evt = printerEventHandler;
            if (evt != null)
            {
                GenericEventArgs raiseEventArgs = new GenericEventArgs(eventCode, EventRecordStore.FindDescription(eventCode));
                evt(this, raiseEventArgs);
            }
        }
        #endregion
    }
}

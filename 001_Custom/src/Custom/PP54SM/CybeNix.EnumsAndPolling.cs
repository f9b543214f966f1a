/*
 * Declares the option enums used by CybeNix commands and runs the background loop that watches the
 * printer. Each cycle of GetPrinterStatusThread sleeps and checks a stop event. It then reads
 * printer events when the port type is 0, or pings the device for any other type. On failure it
 * checks whether the device is online and either reopens the port or raises a fixed event and
 * tries to reconnect; if recovery fails, it leaves the loop. StopSearchingEventsThread signals the
 * stop event and waits for the loop to set its stopped event before aborting the thread.
 */
using System.Threading;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;

using Custom.PP54SM;
using Custom.PP54SM.Communication;
using Custom.PP54SM.Printer;
using Custom.PP54SM.CommunicationPorts;
using App.Logging;



namespace Custom.PP54SM
{
    public partial class CybeNix
    {

        #region Enums
        /// <summary>
        /// These values run from 0 to 3 as plain integers, unlike most enums below.
        /// </summary>
        public enum DateTimeFormat : int
        {
            DD_MM_YY_hh_mm_ss   = 0,
            DDMMYYhhmmss        = 1,
            YYMMDDhhmmss        = 2,
            YYMMDDhhmmssd       = 3
        }

        /// <summary>
        /// Values from 0x30 upward match the ASCII digits '0', '1' and so on, a base that most
        /// enums here share.
        /// </summary>
        public enum FrontalLoadMode : int
        {
            DISABLE_READ           = 0x30,

            ENABLE_READ_UP         = 0x31,

            ENABLE_READ_BOTTOM     = 0x32,

            LOAD_READ_RFID_FRONTAL = 0x33,

            LOAD_WITHOUT_READ      = 0x34
        }

        /// <summary>
        /// FORWARD is an alias of FRONTAL_EJECT. Both are 0x31, so Enum.ToString on that value may
        /// give either name.
        /// </summary>
        public enum EjectDirectionAfterReset : int
        {
            NO_EJECT                = 0x30,

            FRONTAL_EJECT           = 0x31,

            REAR_EJECT              = 0x32,

            BOTTOM_EJECT            = 0x33,

            FORWARD                 = FRONTAL_EJECT
        };

        public enum ParkChannel : int
        {
            PARKING_SLOT_1          = 0x30,

            PARKING_SLOT_2          = 0x31,

            RFID_POSITION_1         = 0x32,

            RFID_POSITION_2         = 0x33
        };

        /// <summary>
        /// DEFAULT and FRONTAL_PRESENTATION share 0x30, so passing DEFAULT selects frontal
        /// presentation.
        /// </summary>
        public enum EjectionChannel : int
        {
            FRONTAL_PRESENTATION    = 0x30,

            DEFAULT                 = FRONTAL_PRESENTATION,

            FRONTAL_EJECT           = 0x31,

            REAR_EJECT              = 0x32,

            BOTTOM_EJECT            = 0x33
        };

        /// <summary>
        /// NO and YES alias NO_FEED and FEED, giving the same 0x30 and 0x31.
        /// </summary>
        public enum FeedBeforePrinting : int
        {
            NO_FEED                 = 0x30,

            FEED                    = 0x31,

            NO                      = NO_FEED,

            YES                     = FEED
        };

        public enum FeederNumber : int
        {
            FEEDER_1                    = 0x30,

            FEEDER_2                    = 0x31
        };

        public enum CISReader : int
        {
            TOP_CIS                     = 0x30,

            BOTTOM_CIS                  = 0x31
        };

        public enum LayoutOrientation : int
        {
            NORMAL                      = 0x30,

            DEG180_ROTATED              = 0x31,

            /// <summary>
            /// PORTRAIT is NORMAL under another name (0x30), not a separate layout.
            /// </summary>
            PORTRAIT                    = NORMAL
        };

        /// <summary>
        /// CLEAR_LCD is 0x43 rather than the next value in the 0x30 run.
        /// </summary>
        public enum ClearLCDMode : int
        {
            CLEAR_LCD_AND_TURN_OFF = 0x30,

            TURN_ON_LCD = 0x31,

            CLEAR_LCD = 0x43
        };

        /// <summary>
        /// Lines use 0x41 and 0x42 instead of the 0x30 base.
        /// </summary>
        public enum LCDMessagePosition : int
        {
            FIRST_LINE = 0x41,

            SECOND_LINE = 0x42
        };

        public enum OutputStatus : int
        {
            OUTPUT1 = 1,

            OUTPUT2 = 2,

            OUTPUT3 = 3,

            OUTPUT4 = 4
        }

        public enum OutputState : int
        {
            RESET_STATE = 0,

            SET_STATE = 1
        }

        public enum SearchArea : int
        {
            AREA_1 = 1,

            AREA_2 = 2,

            AREA_3 = 3,

            AREA_4 = 4,

            AREA_5 = 5
        }

        /// <summary>
        /// Each member is a single bit, so types can be OR-ed into a mask: DATAMATRIX | QRcode is 2
        /// | 4 = 6. The enum has no Flags attribute, so ToString on such a mask gives the number
        /// rather than the names.
        /// </summary>
        public enum BarcodeTypes : int
        {
            DATAMATRIX = (1 << 1),

            QRcode = (1 << 2),

            AZTEC = (1 << 3),

            PDF417 = (1 << 5),

            CODE39 = (1 << 10),

            ITF = (1 << 11),

            CODABAR = (1 << 12),

            CODE128 = (1 << 13),

            CODE93 = (1 << 14),

            EAN13 = (1 << 17)
        };

        public enum NumberOfBarcodesToSearch : int
        {
            /// <summary>
            /// ONE is an alias of ONE_BARCODE; both are 1.
            /// </summary>
            ONE_BARCODE = 1,

            ONE = ONE_BARCODE,

            TWO_BARCODES = 2,

            THREE_BARCODES = 3,

            FOUR_BARCODES = 4,

            FIVE_BARCODES = 5
        }

        public enum BarcodesIDToSearch : int
        {
            BARCODE_1 = 1,

            BARCODE_2 = 2,

            BARCODE_3 = 3,

            BARCODE_4 = 4,

            BARCODE_5 = 5,

            /// <summary>
            /// ALL_BARCODES is 0xFF (255), well outside the 1 to 5 range of the single IDs.
            /// </summary>
            ALL_BARCODES = 0xFF
        }
        #endregion

        #region Printer polling thread

        /// <summary>
        /// Runs until stopped or until recovery fails. Each cycle sleeps for searchingEventsDelay
        /// before checking the stop event, so a stop request is noticed only after the current
        /// sleep: with a delay of 500 that is up to about 500 ms plus one cycle of I/O. After
        /// either loop breaks, it sets eventThreadSearchEventsStopped, which
        /// StopSearchingEventsThread waits on.
        /// </summary>
        internal void GetPrinterStatusThread(CommLayer commLayer, PrinterData printerData, CommPortSettings commPortSettings, int searchingEventsDelay)
        {
            CommResult ret;
            byte eventData;
            bool printerIsOnline;

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952597, '\u0089', 2));

            // Reset to false each time polling starts.
            StopTryingToReconnect = false;

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToIOStatus.DecodeString(1334953587, 'ü', 6));

            eventData = 0;

            // Port type 0 polls for printer events. Every other type only pings the device to
            // check it still answers.
            if (commPortSettings.CommPortType == 0)
            {
                // Read for printer events
                while (true)
                {
                    // Wait before continuing
                    Thread.Sleep(searchingEventsDelay);

                    // WaitOne(1) returns true only if the stop event is signalled, which ends the
                    // loop before any port access in this cycle.
                    if (eventStopThreadSearchEvents.WaitOne(1) == true)
                        break;

                    // On success ret.value holds the reply bytes and index 1 carries the event
                    // byte. A zero there is treated as no event, so it is logged rather than
                    // raised.
                    ret = landaBex.PrnCom_GetEvent(commLayer, printerData, commPortSettings);
                    // If command sent successfully
                    if (ret.isOK == true)
                    {
                        // The printer event is stored in the second retrieved byte
                        eventData = ((byte[])ret.value)[1];

                        // If event is valid
                        if (eventData != 0)
                        {
                            // Notify event
                            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedLabel(1664755640, 3, 0L), eventData));
                            RaisePrinterEvent(eventData);
                        }
                        else
                        {
                            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.ArchiveLevel, ComPortUsb.Create(800650312, null, 1));
                        }
                        // Any successful read, with or without an event, skips the recovery steps
                        // below.
                        continue;
                    }

                    // Only a printer error needs further checks
                    if (ret.value.GetType() != typeof(CybeNixException))
                        continue;

                    // Check if printer is online
                    printerIsOnline = commLayer.IsDeviceOnline().isOK;
                    // The device is online but the call failed, so the port is reopened under the
                    // shared lock. SpinUntil retries the CompareExchange until it finds UNLOCK and
                    // atomically swaps in LOCK. The Exchange afterwards releases the lock, so only
                    // one holder touches the port at a time.
                    if (printerIsOnline == true)
                    {
                        // Close and open communication port
                        SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref LandaBex.usingResourceComm, LandaBex.LOCK, LandaBex.UNLOCK) == LandaBex.UNLOCK);
                        // Both arguments are passed by ref, so the method may replace commLayer
                        // and comunicationPort, and later cycles use whatever it leaves.
                        bool portOpennend = landaBex.OpenCommunicationPort(ref commLayer, ref comunicationPort);
                        Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);
                        // If opennend
                        if (portOpennend == true)
                            continue;

                        // Reopening failed, so the failure is logged and the loop ends, which
                        // stops polling for good.
                        LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedLabel(1664753754, 3, 9L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                        break;
                    }

                    // Update printer status and make corresponding action
                    RaisePrinterEvent(65535);

                    // Try to reconnect
                    ret = TryToReconnect(comunicationPort, 0);
                    // When offline, 65535 is raised first; this is above any byte event value.
                    // TryToReconnect is then called with comunicationPort and 0, and polling
                    // resumes only if it succeeds.
                    if (ret.isOK == true)
                        continue;

                    // Reconnection failed, so the loop ends and the stopped event is set below.
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedLabel(1664753752, 1, 6L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                    break;
                }
            }
            else
            {
                // Check that the printer answers
                while (true)
                {
                    // Wait before continuing
                    Thread.Sleep(searchingEventsDelay);

                    if (eventStopThreadSearchEvents.WaitOne(1) == true)
                        break;

                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref LandaBex.usingResourceComm, LandaBex.LOCK, LandaBex.UNLOCK) == LandaBex.UNLOCK);
                    // The ping is wrapped in the same spin lock and given a timeout of 5000.
                    // printerData and commPortSettings are passed by ref, so the ping may update
                    // them for the following cycles of this call.
                    ret = landaBex.PrnCom_PingDevice(commLayer, ref printerData, ref commPortSettings, 5000);
                    Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);
                    // If printer answered, continue
                    if (ret.isOK == true)
                        continue;

                    // Check if printer is online
                    printerIsOnline = commLayer.IsDeviceOnline().isOK;
                    // In this branch every failed ping goes to the online check; the error type is
                    // not tested as it is in the event branch.
                    if (printerIsOnline == true)
                    {
                        // Close and open communication port
                        SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref LandaBex.usingResourceComm, LandaBex.LOCK, LandaBex.UNLOCK) == LandaBex.UNLOCK);
                        bool portOpennend = landaBex.OpenCommunicationPort(ref commLayer, ref comunicationPort);
                        Interlocked.Exchange(ref LandaBex.usingResourceComm, LandaBex.UNLOCK);
                        // If opennend
                        if (portOpennend == true)
                            continue;

                        LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedLabel(1664753759, 6, 7L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                        break;
                    }

                    // Update printer status and make corresponding action
                    RaisePrinterEvent(65535);

                    // Try to reconnect
                    ret = TryToReconnect(comunicationPort, 0);
                    if (ret.isOK == true)
                        continue;

                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, string.Format(GalriToStatus.LookupCachedLabel(1664753755, 2, 9L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                    break;
                }
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToIOStatus.DecodeString(1334953655, 'Þ', 6));

            // Set after either loop breaks, which lets the wait in StopSearchingEventsThread
            // return before its 10000 ms limit.
            eventThreadSearchEventsStopped.Set();
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(8, 291403734, '$', '~'));
        }

        /// <summary>
        /// Does nothing when threadSearchingEvents is null. For a live thread it sets the stop
        /// event, waits at most 10000 ms for eventThreadSearchEventsStopped, then calls Abort
        /// whether or not the loop has finished. If searchingEventsDelay is longer than that wait,
        /// the abort arrives during the sleep. The reference is cleared whether the thread was
        /// alive or not.
        /// </summary>
        internal void StopSearchingEventsThread()
        {
            if (this.threadSearchingEvents != null)
            {
                if (this.threadSearchingEvents.IsAlive)
                {
                    // Send stop thread event
                    eventStopThreadSearchEvents.Set();

                    // Wait for thread to stop 
                    eventThreadSearchEventsStopped.WaitOne(10000);

                    // Abort the thread
                    this.threadSearchingEvents.Abort();
                }

                this.threadSearchingEvents = null;
            }
        }
        #endregion Printer polling thread


        #region DoWorkEventHandler
        /// <summary>
        /// BackgroundWorker handler that unboxes args.Argument as an int and raises it as a printer
        /// event on the worker thread. An argument that is not a boxed int throws
        /// InvalidCastException.
        /// </summary>
        private void HandleWorkDoWork(object s, DoWorkEventArgs args)
        {
            RaisePrinterEvent((int)args.Argument);
        }

        private static void HandleWorkCompleted(object s, RunWorkerCompletedEventArgs args)
        {
        }
        #endregion

    }
}

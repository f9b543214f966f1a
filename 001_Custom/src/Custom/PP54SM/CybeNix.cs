using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Logging;
using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;
using Custom.PP54SM.Printer;

//
// CybeNix: this is the external class, that encapsulate all library functionality.
//

namespace Custom.PP54SM
{
    #region Public Methods

    /// <summary>
    /// CybeNix class
    /// </summary>
    public partial class CybeNix
    {
        // internal Objects
        #region Internal Objects

        internal Printer.LandaBex landaBex;
        /// <summary>
        /// Shared by every printer command and the event thread; it is closed only in
        /// DisconnectDevice, after the printer reference is cleared and the comm resource is
        /// released.
        /// </summary>
        internal CommLayer commLayer;
        /// <summary>
        /// Passed together with commLayer and comunicationPort to every printer call and to the
        /// event thread.
        /// </summary>
        internal PrinterData printerData;

        // searching timer
        internal int SearchEventsTime;

        // minimum time to search ethernet devices
        internal static int MinTimeoutToSearchEthDev;

        // searching time for ethernet devices
        internal static int SearchingTimeForEthDev;

        // port configurations
        internal string UsbPortCompleteName;
        /// <summary>
        /// Address and port are stored separately because only the Ethernet link uses a port
        /// number; serial and USB initialization pass UInt32.MinValue in its place.
        /// </summary>
        internal string EthernetPortIPAddress;
        internal uint EthernetPortIPPort;
        internal string SerialPortName;
        /// <summary>
        /// Set to true by DisconnectDevice before the event thread is stopped, so a reconnect
        /// attempt does not reopen the port being closed.
        /// </summary>
        internal bool StopTryingToReconnect;

        // current comm port
        internal CommPortSettings comunicationPort;

        #endregion Internal Objects

        // private Objects
        #region Private objects

        private Thread threadSearchingEvents;

        //threads events
        private ManualResetEvent eventStopThreadSearchEvents;
        /// <summary>
        /// Paired with eventStopThreadSearchEvents: one asks the event thread to stop, the other
        /// reports that it has stopped.
        /// </summary>
        private ManualResetEvent eventThreadSearchEventsStopped;

        // printer events handlers
        private EventHandler<Events.GenericEventArgs> printerEventHandler;
        #endregion Private objects

        #region Public Events

        //
        // printer events
        //
        public event EventHandler<Events.GenericEventArgs> printerEventFoundValue
        {
            add
            {
                EventHandler<Events.GenericEventArgs> current = printerEventHandler;
                EventHandler<Events.GenericEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<Events.GenericEventArgs> combined = (EventHandler<Events.GenericEventArgs>)Delegate.Combine(previous, value);
                    // CompareExchange publishes the combined delegate only if no other thread
                    // changed the handler since it was read; on a race the loop retries with the
                    // newer value, so concurrent subscriptions are never lost.
                    current = Interlocked.CompareExchange(ref printerEventHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler<Events.GenericEventArgs> current = printerEventHandler;
                EventHandler<Events.GenericEventArgs> previous;
                do
                {
                    previous = current;
                    EventHandler<Events.GenericEventArgs> reduced = (EventHandler<Events.GenericEventArgs>)Delegate.Remove(previous, value);
                    // Same lock-free retry as in add: the reduced delegate is stored only if the
                    // handler is still the one it was computed from. Removing a handler that was
                    // never added leaves the list unchanged and the loop ends on the first pass.
                    current = Interlocked.CompareExchange(ref printerEventHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        #endregion Public Events

        #region ctor

        //
        // default ctor
        //
        public CybeNix()
        {
            // init to default
            InitObject();
        }

        //
        // dtor
        //
        ~CybeNix()
        {
            // The finalizer runs on the finalizer thread, so the disconnect, the thread stop and
            // the spin-wait below all execute there. It returns at once when no printer is
            // connected.
            DisconnectDevice();
        }

        #endregion ctor

        //
        // InitSerialComm: library initialization with serial communication
        //
        public void InitSerialComm(string serialPortName, int searchEventsDelay)
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // The port name is stored before the old connection is dropped and before InitComm
            // runs, so it holds the new name even if initialization then throws.
            SerialPortName = serialPortName;

            // set searching delay time
            SearchEventsTime = searchEventsDelay;

            // is the printer connected
            if (landaBex != null)
            {
                // disconnect printer
                DisconnectDevice();
            }

            // Serial links have no port number, so UInt32.MinValue (zero) fills that argument.
            CommResult status = InitComm(ComPort.COMMPORTTYPE.SERIAL,
                                         serialPortName,
                                         UInt32.MinValue);

            // is comm port initialized
            if (status.IsSuccess == false)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, "Communication port not initialized");
                // throw exception with error
                throw new CybeNixException((CybeNixException.CybeNixError)status.Result);
            }

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format("SerialPortName={0}", serialPortName));

            // start searching for events (Thread)
            StartSearchingEventsThread(commLayer, printerData, comunicationPort);

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
        }

        //
        // InitUsbComm: library initialization with USB communication
        //
        public void InitUsbComm(string usbPortCompleteName, int searchEventsDelay)
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // save full port name
            UsbPortCompleteName = usbPortCompleteName;

            // set searching delay time
            SearchEventsTime = searchEventsDelay;

            // is the printer connected
            if (landaBex != null)
            {
                // disconnect printer
                DisconnectDevice();
            }

            // get a communication port
            CommResult status = InitComm(ComPort.COMMPORTTYPE.USB,
                                         usbPortCompleteName,
                                         UInt32.MinValue);

            // is comm port initialized
            if (status.IsSuccess == false)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, "Communication port not initialized");
                // throw exception with error
                throw new CybeNixException((CybeNixException.CybeNixError)status.Result);
            }

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format("UsbPortCompleteName={0}", usbPortCompleteName));

            // init
            StartSearchingEventsThread(commLayer, printerData, comunicationPort);

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
        }

        //
        // InitEthernetComm: library initialization with Ethernet communication
        //
        public void InitEthernetComm(string ethernetPortIPAddress, uint ethernetPortIPPortNumber, int searchEventsDelay)
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // save ip address
            EthernetPortIPAddress = ethernetPortIPAddress;
            // save ip port
            EthernetPortIPPort = ethernetPortIPPortNumber;
            // set searching delay time
            SearchEventsTime = searchEventsDelay;

            // is the printer connected
            if (landaBex != null)
            {
                // disconnect printer
                DisconnectDevice();
            }

            // get communication port
            CommResult status = InitComm(ComPort.COMMPORTTYPE.ETHERNET,
                                         ethernetPortIPAddress,
                                         ethernetPortIPPortNumber);

            // is comm port initialized
            if (status.IsSuccess == false)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelDebug, "Communication port not initialized");
                // throw execption with error
                throw new CybeNixException((CybeNixException.CybeNixError)status.Result);
            }

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format("{0}:{1}", ethernetPortIPAddress, ethernetPortIPPortNumber));

            // init
            StartSearchingEventsThread(commLayer, printerData, comunicationPort);

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
        }

        //
        // DisconnectDevice: disconnects the printer if connected
        //
        public void DisconnectDevice()
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // is the printer connected
            if (landaBex == null)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
                // A null printer means nothing was connected or it was already disconnected, so
                // calling this method twice is harmless and the comm port is not closed twice.
                return;
            }

            // stop trying to re-connect
            StopTryingToReconnect = true;

            // stop searching events thread
            StopSearchingEventsThread();

            // reset object
            landaBex = null;

            // wait until thread printing gets canceled and after that close comm port
            SpinWait.SpinUntil(() => (Printer.LandaBex.usingResourceComm == Printer.LandaBex.UNLOCK));

            // close comm port
            commLayer.Close();

            // release comm resource
            Interlocked.Exchange(ref Printer.LandaBex.usingResourceComm, Printer.LandaBex.UNLOCK);

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, "Device disconnected");

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
        }

        //
        // GetLibraryVersion: get library version.
        //
        public Version GetLibraryVersion()
        {
            // get version from assembly
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        //
        // Static methods
        //

        //
        // EnumUSBLandaBexs: enumerate the usb devices connected to the host.
        //
        public static List<string> EnumUSBLandaBexs()
        {
            // The cast assumes Result holds a List<string>; any other type makes it throw
            // InvalidCastException, and a null Result is returned as null.
            List<string> devices;

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // enum usb devices 
            devices = (List<string>)LandaBex.PrnCom_EnumUSBDevices().Result;

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");

            return devices;
        }

        //
        // EnumSerialPort: enumerate the combined port used with serial comm.
        //
        public static List<string> EnumSerialPort()
        {
            // Same cast rule as for USB enumeration: Result must be a List<string> or null.
            List<string> ports;

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // enum ports
            ports = (List<string>)LandaBex.PrnCom_EnumComPorts().Result;

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");

            return ports;
        }

        //
        // EnumEthernetLandaBexs: enumerate the active ip address used with ethernet comm.
        //
        public static List<string> EnumEthernetLandaBexs(int minTimeoutToSearch, int searchTime)
        {
            // The timing values are also kept in static fields, so every instance sees the last
            // values passed to this method.
            List<string> devices = null;

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");

            // min. time to search
            MinTimeoutToSearchEthDev = minTimeoutToSearch;

            // searching time
            SearchingTimeForEthDev = searchTime;

            // get ip address
            devices = (List<string>)LandaBex.PrnCom_EnumEthDevices(minTimeoutToSearch, searchTime).Result;

            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");

            // return list
            return devices;
        }


        //
        // LoadFromDualFeeder: load the printer with the media from the i-th dual feeder.
        // 
        public void LoadFromDualFeeder(FeederNumber feederNumber)
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Load from dual feeder");
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, String.Format("FeederNumber={0}", feederNumber.ToString()));

            // get action
            CommResult status = landaBex.PrnCom_LoadFromDualFeeder(commLayer, printerData, comunicationPort, feederNumber);

            // is status done?
            if (status.IsSuccess == true)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
                // On failure, Result carries either a library exception to rethrow or something
                // else, which becomes a generic CybeNixException. With no connected printer,
                // landaBex is null and the call above throws NullReferenceException instead.
                return;
            }

            //
            // oops, something went wrong...
            //

            // is customexception?
            if (status.Result is CybeNixException)
            {
                // throw customexception reported
                throw (CybeNixException)status.Result;
            }

            // is galritoerror?
            if (status.Result is GalriToErrorException)
            {
                // throw galrito error reported
                throw (GalriToErrorException)status.Result;
            }

            // throw exception
            throw new CybeNixException();
        }

        //
        // EjectTicket: eject ticket from cutter to the specified ejection channel.
        //
        public void EjectTicket(EjectionChannel ejectChannel)
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Eject ticket");
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, String.Format("EjectionChannel={0}", ejectChannel.ToString()));

            // get action
            CommResult status = landaBex.PrnCom_EjectTicket(commLayer, printerData, comunicationPort, ejectChannel);

            // is status done?
            if (status.IsSuccess == true)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
                // Failure handling matches LoadFromDualFeeder: known exception types are rethrown
                // as they are, and anything else becomes a generic CybeNixException.
                return;
            }

            //
            // oops, something went wrong...
            //

            // is customexception?
            if (status.Result is CybeNixException)
            {
                // throw customexception reported
                throw (CybeNixException)status.Result;
            }

            // is galritoerror?
            if (status.Result is GalriToErrorException)
            {
                // throw galrito error reported
                throw (GalriToErrorException)status.Result;
            }

            // throw exception
            throw new CybeNixException();
        }

        //
        // FeedTicket: feed a printed ticket.
        //
        public void FeedTicket()
        {
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "Start");
            // LOG
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelWarning, "Feed ticket");

            // get action
            CommResult status = landaBex.PrnCom_FeedTicket(commLayer, printerData, comunicationPort);

            // is status done?
            if (status.IsSuccess == true)
            {
                // LOG
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, "End");
                // Failure handling matches LoadFromDualFeeder; this method too needs a connected
                // printer.
                return;
            }

            //
            // oops, something went wrong...
            //

            // is customexception?
            if (status.Result is CybeNixException)
            {
                // throw customexception reported
                throw (CybeNixException)status.Result;
            }

            // is galritoerror?
            if (status.Result is GalriToErrorException)
            {
                // throw galrito error reported
                throw (GalriToErrorException)status.Result;
            }

            // throw exception
            throw new CybeNixException();
        }
    } // CybeNix

    #endregion Public Methods

}

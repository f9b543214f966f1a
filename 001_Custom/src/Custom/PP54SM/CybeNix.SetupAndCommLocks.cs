using System.Threading;
using App.Logging;
using Custom.PP54SM.Communication;
using Custom.PP54SM.Printer;

namespace Custom.PP54SM
{
    public partial class CybeNix
    {
        /// <summary>
        /// Table of the SDK's obfuscated control flow (SharedHelpers.ComputeMaskBits, which
        /// nothing calls). Its values are not in the tree.
        /// </summary>
        internal static readonly int[] LookupTable = new int[0];

        /// <summary>
        /// Like the default constructor; logVerbosity is the highest log level written (0 = only
        /// the most important entries).
        /// </summary>
        public CybeNix(int logVerbosity)
        {
            InitObject();
            LogService.ActivePriority = (byte)logVerbosity;
        }

        /// <summary>
        /// Keeps the read timeout (ms) in the printer's configuration.
        /// </summary>
        public void SetReadTimeout(int readTimeout)
        {
            if (printerData.DataConfiguration == null)
                printerData.DataConfiguration = new PrinterState();
            if (printerData.DataConfiguration.TimeoutSettings == null)
                printerData.DataConfiguration.TimeoutSettings = new Timeouts();
            printerData.DataConfiguration.TimeoutSettings.ReadTimeout = readTimeout;
        }

        /// <summary>
        /// Sets the objects every call shares to their defaults: no printer connected yet.
        /// </summary>
        internal void InitObject()
        {
            landaBex = null;
            commLayer = new CommLayer();
            printerData = new PrinterData();
            comunicationPort = new CommPortSettings();
            eventStopThreadSearchEvents = new ManualResetEvent(false);
            eventThreadSearchEventsStopped = new ManualResetEvent(false);
            StopTryingToReconnect = false;
        }

        // Takes the communication resource when it is free (as LandaBex.PrnCom_Init does), so
        // SpinWait.SpinUntil on it waits for the resource and then holds it.
        internal bool TryTakeComm()
        {
            return Interlocked.CompareExchange(ref LandaBex.usingResourceComm, LandaBex.LOCK, LandaBex.UNLOCK) == LandaBex.UNLOCK;
        }
    }
}

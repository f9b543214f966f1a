/*
 * Defines overridable printer commands that each report "not supported" until a model-specific
 * subclass overrides them, plus static helpers that enumerate ports, pick a subclass by model and
 * identify a printer over serial, USB or Ethernet. Identification runs through PrnCom_Init, which
 * takes the static usingResourceComm flag by compare-and-swap, calls one transport helper,
 * releases the flag and accepts only a printer whose identifier is 568. Each helper opens the
 * port, sends init, status and read commands, queries features through GetPrinterFeatures, checks
 * the firmware release with CheckPrinterID, stores the identity in PrinterData and closes the
 * port. OpenCommunicationPort, PingDevice, GetPrinterFeatures and the three helpers throw when the
 * flag is not held, so callers must take it first.
 */
using App.Logging;
using static Custom.PP54SM.Events.GenericEventArgs;
using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Custom.PP54SM.Printer
{
    /// <summary>
    /// Instances are created by GetPrinterClass through reflection. The only instance state is
    /// SelectedModel; the communication flag is static and is shared by every instance and every
    /// subclass.
    /// </summary>
    class LandaBex
    {
        #region Member Vars 
        /// <summary>
        /// These are the two values stored in usingResourceComm. They are int constants because
        /// Interlocked.CompareExchange and Interlocked.Exchange are applied to an int field here.
        /// </summary>
        public const int LOCK = 1;
        public const int UNLOCK = 0;
        /// <summary>
        /// Process-wide flag. PrnCom_Init sets it to LOCK with a compare-and-swap before calling a
        /// transport helper, and sets it back to UNLOCK in a finally block. The guarded methods
        /// only check that it reads LOCK, not which thread set it, so any caller that has set it
        /// counts as holding it. Because it is public, code outside this class can also change it.
        /// </summary>
        public static int usingResourceComm = UNLOCK;
        /// <summary>
        /// Stays at NONE (0) unless a subclass assigns it. GetPrinterClass reads it right after
        /// running a subclass's parameterless constructor, so a subclass can only be chosen if the
        /// model is set by then.
        /// </summary>
        public SupportedModels SelectedModel;

        #endregion

        #region Virtual Methods
        ~LandaBex()
        {

        }
        
        /// <summary>
        /// Default for every virtual command in this region: it reports failure with ERR_APINOTSUP
        /// and does not touch the port, the flag or printerData. A subclass overrides only the
        /// commands its model implements. Any command it leaves alone returns a "not supported"
        /// result instead of throwing.
        /// </summary>
        public virtual CommResult PrnCom_LoadFromDualFeeder(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.FeederNumber FeederNumber)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }
        public virtual CommResult PrnCom_FrontalLoad(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.FrontalLoadMode LoadMode)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }
        public virtual CommResult PrnCom_ResumeTicket(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.ParkChannel ParkChannel)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }
        public virtual CommResult PrnCom_ParkTicket(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.ParkChannel ParkChannel)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }
        public virtual CommResult PrnCom_UnloadPaper(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.FeederNumber FeederNumber)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }
        public virtual CommResult PrnCom_FeedTicket(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }  

        public virtual CommResult PrnCom_ResetDevice(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, CybeNix.EjectDirectionAfterReset EjectDirection)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }       

        public virtual CommResult PrnCom_EjectTicket(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.EjectionChannel EjectChannel)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_PrintTicket(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.FeedBeforePrinting Feed, CybeNix.LayoutOrientation Orientation)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_VerifyTicket(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.FeedBeforePrinting Feed, CybeNix.LayoutOrientation Orientation, Int32 Offset)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_GetPrinterStatusGen(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_GetPrinterStatusIo(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SetStatusIo(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.OutputStatus OutputPin, CybeNix.OutputState State, int Timeout)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_GetEvent(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SetBarcodeSearchArea(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, SearchAreaSettings searchAreaSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_GetNumberOfBarcodeForEachArea(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.CISReader ncis)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_GetBarcode(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.CISReader ncis, CybeNix.SearchArea roi,
            CybeNix.BarcodesIDToSearch nbarcode)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SetDebugFeatures(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, Byte DebugMode)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_EnableRFIDPassThrough(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_DisableRFIDPassThrough(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_ClearLCD(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, CybeNix.ClearLCDMode clearLCDMode)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_WriteLCDMessage(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, CybeNix.LCDMessagePosition LCDMessagePosition, string Message)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SetLCDContrast(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, Int32 LCDContrast)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }


        public virtual CommResult PrnCom_ShowLCDImage(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, String Filename)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_ReadDateTime(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.DateTimeFormat DateTimeFormat)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SetDateTime(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, CybeNix.DateTimeFormat DateTimeFormat, String DateTime)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SaveFontFile(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, Int32 ObjectNumber, Byte[] ObjectData)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }


        public virtual CommResult PrnCom_SaveTicketLogoFile(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, Int32 ObjectNumber, Byte[] ObjectData)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SaveScript(CommLayer ccomLayer, PrinterData printerData,
                CommPortSettings commPortSettings, Byte[] ObjectData)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SaveDisplayLogoFile(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, Int32 ObjectNumber, Byte[] ObjectData)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SaveLayout(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, Byte[] ObjectData)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_SendPrintData(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, Byte[] ObjectData)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_DeleteFont(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, Int32 ObjectNumber)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }


        public virtual CommResult PrnCom_DeleteTicketLogo(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings, Int32 ObjectNumber)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }    
        public virtual CommResult PrnCom_DeleteDisplayLogo(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings, Int32 ObjectNumber)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_DeleteAllTicketLogos(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }


        public virtual CommResult PrnCom_DeleteAllLayouts(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_DeleteScriptFile(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }


        public virtual CommResult PrnCom_DeleteAllFonts(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_DeleteAllDisplayLogos(CommLayer ccomLayer, PrinterData printerData, 
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_ClearPrintDataBuffer(CommLayer ccomLayer, PrinterData printerData,
            CommPortSettings commPortSettings)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }

        public virtual CommResult PrnCom_ReadWriteGenericData(CommLayer commLayer, PrinterData printerData,
            CommPortSettings commPortSettings, byte[] DataToSend, bool WaitResponse)
        {
            return new CommResult(false, new CybeNixException(CybeNixException.CybeNixError.ERR_APINOTSUP));
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// Scans this assembly for subclasses of LandaBex. Each one must have a public
        /// parameterless constructor, or Invoke fails. Every subclass is instantiated until the
        /// first whose SelectedModel matches. Returns null if none matches. This base class itself
        /// is never returned.
        /// </summary>
        public static LandaBex GetPrinterClass(SupportedModels supportedModel)
        {
            Type pType = null;
            LandaBex pNew = null;
            LandaBex pPrinter = null;

            // GetTypes lists every type in the assembly that holds this code, including nested and
            // non-public ones. Its order is not specified, so if two subclasses report the same
            // model, the one returned depends on that order.
            Type[] types = Assembly.GetExecutingAssembly().GetTypes();

            for (int i = 0; i < types.Length; i++)
            {
                pType = types[i];
                // IsSubclassOf excludes LandaBex itself and matches subclasses at any depth. An
                // abstract subclass would make the constructor Invoke throw.
                if (pType.IsSubclassOf(typeof(LandaBex)))
                {
                    // Each candidate is fully constructed just to read SelectedModel. Instances
                    // that do not match are dropped, so the constructor runs for every subclass
                    // scanned before the match.
                    pNew = (LandaBex)pType.GetConstructor(Type.EmptyTypes).Invoke(null);
                    // The first match ends the scan, so subclasses later in the type list are
                    // never constructed.
                    if (pNew.SelectedModel == supportedModel)
                    {
                        pPrinter = pNew;
                        break;
                    }
                }
            }
            // This is null when no subclass matches. A request for NONE matches any subclass that
            // leaves SelectedModel at its default.
            return pPrinter;
        }

        /// <summary>
        /// The enumeration helpers take no flag. The result is always marked successful and carries
        /// CommLayer's list in Item2, so an empty list still comes back as success.
        /// </summary>
        public static CommResult PrnCom_EnumUSBDevices()
        {
            CommResult ret = new CommResult(true);
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952595, 'z', 4));
            ret.Item2 = CommLayer.EnumUsbDevices();
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(0, 291403742, 'Ú', 'ÿ'));

            return ret;
        }

        public static CommResult PrnCom_EnumComPorts()
        {
            CommResult ret = new CommResult(true);
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952596, 'û', 3));
            ret.Item2 = CommLayer.EnumComPorts();
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(0, 291403742, 'h', 'í'));

            return ret;
        }

        /// <summary>
        /// minTimeoutToSearch and searchTime are passed to CommLayer.EnumEthDevices unchanged; this
        /// method applies no defaults and no range checks.
        /// </summary>
        public static CommResult PrnCom_EnumEthDevices(int minTimeoutToSearch, int searchTime)
        {
            CommResult ret = new CommResult(true);
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952598, '\u0018', 1));
            ret.Item2 = CommLayer.EnumEthDevices(minTimeoutToSearch, searchTime);
            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(1, 291403743, '-', '\u001B'));
            return ret;
        }


        /// <summary>
        /// Opens commLayer on the transport named by cSettings and leaves it open on success, so
        /// the caller owns the connection and must close it. Requires usingResourceComm to read
        /// LOCK. When Open fails it closes the layer and returns false; an unrecognised port type
        /// returns false without calling Close. Both parameters are ref but are not reassigned
        /// here.
        /// </summary>
        public bool OpenCommunicationPort(ref CommLayer commLayer, ref CommPortSettings cSettings)
        {
            String IPAddressAndPort;
            byte logLevel;

            // Status-thread calls log at ArchiveLevel instead of LevelInfo. The entry and exit
            // messages use one level above whichever level was chosen.
            if (commLayer.IsStatusThreadMode)
                logLevel = LogWorker.ArchiveLevel;
            else
                logLevel = LogWorker.LevelInfo;

            LogWorker.Write(LogWorker.GetCallerMethodName(), (byte)(logLevel + 1), GalriToIOStatus.DecodeString(1334952595, 'û', 4));

            // Precondition: the caller must already hold the static flag. Without it, this logs
            // and then throws a plain Exception before any port work.
            if (usingResourceComm == UNLOCK)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, GalriToStatus.LookupCachedString('7', typeof(PrinterCommands), 1, 2074027203));
                throw new Exception();
            }

            // Dispatches on the configured transport. Each branch logs, opens with arguments
            // specific to that transport, and returns false at once if Open reports failure
            // through Item1.
            switch (cSettings.CommPortType)
            {
                case ComPort.COMMPORTTYPE.SERIAL:                   

                    LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, ComPortUsb.Create(800649599, null, 1));

                    // Uses the rate stored in ComPortBaudRate. PrnCom_InitSER overwrites that
                    // value with the rate that identified the printer, so serial init has to
                    // succeed first for this to open at a working rate.
                    if (!commLayer.Open(cSettings.CommPortType, cSettings.CommComPortName,                                                                               
                        (Int32)cSettings.ComPortBaudRate, 2, 500).Item1)
                    {
                        LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, GalriToStatus.LookupCachedLabel(1664755025, 7, 5L));
                        commLayer.Close();
                        return false;
                    }
                    break;

                case ComPort.COMMPORTTYPE.USB:

                    LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, ComPortUsb.Create(800649591, null, 4));

                    // USB passes 0 for the two numeric arguments that serial fills with the baud
                    // rate and 2, and a final value of 250 where serial uses 500.
                    if (!commLayer.Open(cSettings.CommPortType, cSettings.UsbPortCompleteName,                              
                        0, 0, 250).Item1)
                    {
                        LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, GalriToStatus.LookupCachedLabel(1664755030, 0, 11L));
                        commLayer.Close();
                        return false;
                    }
                    break;

                case ComPort.COMMPORTTYPE.ETHERNET:

                    LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, GalriToStatus.LookupCachedString('ò', typeof(ComPortSerial.EFileAccess), 7, 2074027056));

                    // Builds the endpoint string from the address's ToString, a space-colon-space
                    // separator and the port. PrnCom_InitETH builds the same form, so both open
                    // the same endpoint string.
                    IPAddressAndPort = cSettings.EthPortIPAddress.ToString() + " : " + cSettings.EthPortIPPort;

                    LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, String.Format(ComPortUsb.Create(800649576, null, 0), IPAddressAndPort));

                    if (!commLayer.Open(cSettings.CommPortType, IPAddressAndPort,
                                                   0, 0, 250).Item1)
                    {
                        LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, GalriToStatus.LookupCachedLabel(1664755038, 8, 7L));
                        commLayer.Close();
                        return false;
                    }

                    break;

                default:
                    LogWorker.Write(LogWorker.GetCallerMethodName(), logLevel, GalriToIOStatus.DecodeString(1334952783, 's', 8));
                    return false;
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), (byte)(logLevel + 1), CommPortSettings.ResolveStringEntry(0, 291403742, 'I', '\u009A'));
           
            return true;
        }
        
        /// <summary>
        /// Entry point for identification. It resets PrinterAlreadyInit, dispatches on CommPortType
        /// to the matching helper while holding the static flag, then checks the identifier. All
        /// three helpers close the port before returning success, so OpenCommunicationPort is
        /// needed before any later command.
        /// </summary>
        public static CommResult PrnCom_Init(CommLayer ccomLayer, ref PrinterData printerData, ref CommPortSettings commPortSettings)
        {
            CommResult InitResult;

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, GalriToIOStatus.DecodeString(1334952607, '}', 8));

            // Cleared first. The helpers set it to true only after the printer has passed
            // CheckPrinterID, so a helper that fails or throws leaves it false.
            printerData.PrinterAlreadyInit = false;

            switch (commPortSettings.CommPortType)
            {
                case ComPort.COMMPORTTYPE.SERIAL:
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649592, null, 6));
                    // Spins, yielding as SpinWait does, until CompareExchange finds UNLOCK and
                    // swaps in LOCK; a return of UNLOCK means this call took the flag. There is no
                    // timeout, so this blocks for as long as another holder keeps the flag at
                    // LOCK.
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceComm, LOCK, UNLOCK) == UNLOCK);
                    try
                    {
                        InitResult = PrnCom_InitSER(ccomLayer, ref printerData, ref commPortSettings);
                    }
                    finally
                    {
                        // The lock is released before the result is examined, so both the failure and
                        // success paths leave it at UNLOCK. If the init throws, the lock is still
                        // released here.
                        Interlocked.Exchange(ref usingResourceComm, UNLOCK);
                    }
                    
                    // The result is examined only after the flag has been released, and a failure
                    // is returned exactly as the helper built it.
                    if (!InitResult.Item1)
                        return InitResult;
                    break;

                case ComPort.COMMPORTTYPE.USB:
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649589, null, 6));
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceComm, LOCK, UNLOCK) == UNLOCK);
                    try
                    {
                        InitResult = PrnCom_InitUSB(ccomLayer, ref printerData, ref commPortSettings);
                    }
                    finally
                    {
                        Interlocked.Exchange(ref usingResourceComm, UNLOCK);
                    }
                    if (!InitResult.Item1)
                        return InitResult;
                    break;

                case ComPort.COMMPORTTYPE.ETHERNET:
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedString('[', typeof(LandaBex), 1, 2074027062));
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceComm, LOCK, UNLOCK) == UNLOCK);
                    try
                    {
                        InitResult = PrnCom_InitETH(ccomLayer, ref printerData, ref commPortSettings);
                    }
                    finally
                    {
                        // Released only after PrnCom_InitETH returns, so the flag is still held
                        // through that helper's final 200 ms sleep.
                        Interlocked.Exchange(ref usingResourceComm, UNLOCK);
                    }
                    if (!InitResult.Item1)
                        return InitResult;

                    break;

                default:
                    // An unknown port type is rejected before the flag is taken, so no spin
                    // happens on this path.
                    return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            // Even after the helper succeeds, only identifier 568 is accepted here. The
            // single-byte path in the helpers yields 256 to 510, so only the two-byte status reply
            // can give 568, for instance bytes 2 and 56: (2 << 8) | 56 = 568. On rejection,
            // printerData already holds the identity the helper stored.
            if (printerData.PrinterGSI != 568)
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNTNOTSUP);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelFatal, CommPortSettings.ResolveStringEntry(8, 291403734, 'ô', 'É'));
            return new CommResult(true);
        }

        /// <summary>
        /// Serial identification; requires the flag. Tries each rate in SerialConstants.BaudRates
        /// in order, and any failed step moves on to the next rate instead of returning. Its only
        /// failure result is ERR_PRNNOTFOUND after every rate has failed, so unlike the USB and
        /// Ethernet helpers it never reports ERR_COMMUNICATION or ERR_PRNTNOTSUP.
        /// </summary>
        static CommResult PrnCom_InitSER(CommLayer ccomLayer, ref PrinterData printerData, ref CommPortSettings commPortSettings)
        {
            Int32 i;
            Byte[] data;
            UInt64 GSI;
            CommResult Features;
            StatusFlags FeaturesData;
            Boolean icompatiblerel = false;
            // The firmware release bytes are decoded as UTF-8, both for logging and for the
            // version check.
            Encoding encoding = new System.Text.UTF8Encoding();
           
            UInt32 BaudToTest;

            if (usingResourceComm == UNLOCK)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedString('\u000E', typeof(CybeNix.EjectionChannel), 4, 2074027206));
                throw new Exception();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('ù', typeof(CybeNix.BarcodeTypes), 2, 2074027016), commPortSettings.CommComPortName));

            // loop over all baud rates, trying to open a connection and to read the printer identification;
            // the first baud rate that gives a compatible printer is kept
            for (i = 0; i < SerialConstants.BaudRates.Count(); i++)
            {
                BaudToTest = SerialConstants.BaudRates[i];
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754960, 1, 8L), BaudToTest));

                // Each attempt opens at the candidate rate with a final argument of 1000, higher
                // than the 500 that OpenCommunicationPort later uses for serial.
                if (!ccomLayer.Open(commPortSettings.CommPortType, commPortSettings.CommComPortName,
                                                       (Int32)BaudToTest, 2, 1000).Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedLabel(1664755025, 7, 4L));
                    ccomLayer.Close();
                    continue;
                }

                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649879, null, 4));
                ccomLayer.CleanRx();

                if (!ccomLayer.Write(PrinterCommands.InitCommand).Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('\u0003', typeof(ReturnPrinterEvent), 0, 2074027031), Convert.ToString(PrinterCommands.InitCommand)));
                    ccomLayer.Close();
                    continue;
                }

                // The first init reply is only checked for presence and is not examined further.
                // The init command is then sent again, and only the second reply identifies the
                // device.
                data = ccomLayer.Read();

                if (data == null)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649856, null, 4));
                    ccomLayer.Close();
                    continue;
                }

                // The second init write sends the same command. If it or its read fails, this rate
                // is abandoned even though the first exchange succeeded.
                if (!ccomLayer.Write(PrinterCommands.InitCommand).Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('\u0014', typeof(ComPortUsb.DiGetClassFlags), 1, 2074027030), Convert.ToString(PrinterCommands.InitCommand)));
                    ccomLayer.Close();
                    continue;
                }

                data = ccomLayer.Read();

                if (data == null)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649858, null, 6));
                    ccomLayer.Close();
                    continue;
                }

                // The second init reply must be exactly one byte. Any other length counts as a
                // wrong rate or a wrong device, and the loop tries the next rate.
                if (data.Count() != 1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649906, null, 1));
                    ccomLayer.Close();
                    continue;
                }

                // A reply byte of 255 selects the two-byte identifier: a status command is sent
                // and its first two bytes form the identifier, high byte first. For example, 2 and
                // 56 give 512 + 56 = 568. Any other byte b gives 256 | b, so 5 gives 261, and
                // single-byte identifiers fall between 256 and 510.
                if (data[0] == 255)
                {
                    if (!ccomLayer.Write(PrinterCommands.StatusCommand).Item1)
                    {
                        LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('ß', typeof(SharedHelpers.HelperEntry), 0, 2074027031), Convert.ToString(PrinterCommands.StatusCommand)));
                        ccomLayer.Close();
                        continue;
                    }

                    data = ccomLayer.Read();

                    // A status reply shorter than two bytes cannot form the identifier. Bytes
                    // after the first two are ignored.
                    if (data == null || data.Length < 2)
                    {
                        LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649939, null, 5));
                        ccomLayer.Close();
                        continue;
                    }

                    GSI = (UInt64)((data[0] << 8) | data[1]);
                }
                else
                    GSI = (UInt64)(256 | data[0]);

                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649921, null, 3), GSI));

                // The reply to the read command is taken as the firmware release text, which feeds
                // both CheckPrinterID and PrinterFWRel.
                if (!ccomLayer.Write(PrinterCommands.ReadCommand).Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('\u001C', typeof(CommandState.ResultKind), 6, 2074027025), Convert.ToString(PrinterCommands.ReadCommand)));
                    ccomLayer.Close();
                    continue;
                }

                data = ccomLayer.Read();

                if (data == null)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649968, null, 3));
                    ccomLayer.Close();
                    continue;
                }

                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToIOStatus.DecodeString(1334952876, 'L', 6), encoding.GetString(data)));

                // Runs while the port is still open and the flag is still held; GetPrinterFeatures
                // throws if the flag is not held.
                Features = GetPrinterFeatures(ccomLayer);

                if (!Features.Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToIOStatus.DecodeString(1334952860, 'ý', 7));
                    ccomLayer.Close();
                    continue;
                }

                // Item2 may carry no StatusFlags when the printer sent no event data or the data
                // could not be parsed. The null check below then leaves printerData.Features as it
                // was.
                FeaturesData = (StatusFlags)Features.Item2;

                // The identifier is cast to Int32 to compare with the ScaleTable keys. An unknown
                // identifier or a release below the minimum sends the loop on to the next rate.
                if (CheckPrinterID((Int32)GSI, encoding.GetString(data)) == false)
                    continue;

                printerData.PrinterGSI = GSI;
                printerData.PrinterFWRel = encoding.GetString(data);

                if (FeaturesData != null)
                    printerData.Features = FeaturesData;

                // OpenCommunicationPort later opens the serial port with the working rate saved
                // here.
                commPortSettings.ComPortBaudRate = BaudToTest;
                // The port is closed even on success, so the printer must be reopened before any
                // further command.
                ccomLayer.Close();
                icompatiblerel = true;
                printerData.PrinterAlreadyInit = true;
                break;
            }
            
            if (icompatiblerel == false)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToIOStatus.DecodeString(1334952835, '\u0095', 2), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649753, null, 2));
            return new CommResult(true);
        }

        /// <summary>
        /// USB identification: a single open-and-query sequence with no retries. Any failure closes
        /// the layer and returns at once. A failed open and missing or malformed replies give
        /// ERR_PRNNOTFOUND, failed writes give ERR_COMMUNICATION, a rejected release gives
        /// ERR_PRNTNOTSUP, and a failed feature query is returned exactly as GetPrinterFeatures
        /// built it.
        /// </summary>
        static CommResult PrnCom_InitUSB(CommLayer ccomLayer, ref PrinterData printerData, ref CommPortSettings commPortSettings)
        {
            Byte[] data;
            UInt64 GSI;
            CommResult res;
            StatusFlags FeaturesData;
            Encoding encoding= new System.Text.UTF8Encoding();

            if (usingResourceComm == UNLOCK)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedString('À', typeof(SharedHelpers.HelperData), 5, 2074027207));
                throw new Exception();
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754946, 7, 13L), commPortSettings.UsbPortCompleteName));

            // Opens with a final argument of 1000, where OpenCommunicationPort uses 250 for USB.
            if (!ccomLayer.Open(commPortSettings.CommPortType, commPortSettings.UsbPortCompleteName,
                                            0, 0, 1000).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(CommPortSettings.ResolveStringEntry(8, 291403313, 'H', '\0'), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649875, null, 0));
            ccomLayer.CleanRx();

            if (!ccomLayer.Write(PrinterCommands.InitCommand).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754991, 7, 7L), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
            }

            data = ccomLayer.Read();

            if (data == null)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664755147, 3, 2L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            if (data.Count() != 1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToIOStatus.DecodeString(1334952923, 'G', 0), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            // Same identifier rule as the serial helper: 255 requests the two-byte form through
            // the status command, and any other byte b gives 256 | b.
            if (data[0] == 255)
            {
                if (!ccomLayer.Write(PrinterCommands.StatusCommand).Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754985, 1, 4L), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                    ccomLayer.Close();
                    return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
                }

                data = ccomLayer.Read();

                if (data == null || data.Length < 2)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664755178, 7, 11L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                    ccomLayer.Close();
                    return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
                }

                GSI = (UInt64)((data[0] << 8) | data[1]);
            }
            else
                GSI = (UInt64)(256 | data[0]);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649927, null, 5), GSI));

            if (!ccomLayer.Write(PrinterCommands.ReadCommand).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754985, 1, 13L), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
            }

            data = ccomLayer.Read();

            if (data == null)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649740, null, 7), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToIOStatus.DecodeString(1334952872, 'y', 2), encoding.GetString(data)));

            // A failed feature query is passed back unchanged. For a failed write,
            // GetPrinterFeatures builds that result as CommResult(false) with no error argument.
            res = GetPrinterFeatures(ccomLayer);

            if (!res.Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToIOStatus.DecodeString(1334952863, '$', 4));
                ccomLayer.Close();
                return res;
            }

            FeaturesData = (StatusFlags)res.Item2;

            if (CheckPrinterID((Int32)GSI, encoding.GetString(data)) == false)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('ý', typeof(CommandState.CommandKind), 1, 2074027082), CybeNixException.CybeNixError.ERR_PRNTNOTSUP));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNTNOTSUP);
            }

            // These three fields and PrinterAlreadyInit are the only printerData changes. On USB,
            // commPortSettings is not modified.
            printerData.PrinterGSI = GSI;
            printerData.PrinterFWRel = encoding.GetString(data);

            if (FeaturesData != null)
                printerData.Features = FeaturesData;

            printerData.PrinterAlreadyInit = true;

            ccomLayer.Close();

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649755, null, 0));

            return new CommResult(true);
        }

        /// <summary>
        /// Ethernet identification, with the same single-attempt sequence and error codes as the
        /// USB helper, except for two points. A failed feature query is reported as
        /// ERR_COMMUNICATION instead of being passed through, and success ends with a 200 ms sleep.
        /// </summary>
        static CommResult PrnCom_InitETH(CommLayer ccomLayer, ref PrinterData printerData, ref CommPortSettings commPortSettings)
        {
            Byte[] data;
            UInt64 GSI;
            CommResult res;
            StatusFlags FeaturesData;
            String IPAddressAndPort;
            Encoding encoding= new System.Text.UTF8Encoding();

            if (usingResourceComm == UNLOCK)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedString('Ì', typeof(ComPortUsb.OVERLAPPED), 6, 2074027204));
                throw new Exception();
            }

            // Uses the same "address : port" form that OpenCommunicationPort builds, so
            // identification and later commands target the same endpoint string.
            IPAddressAndPort = commPortSettings.EthPortIPAddress.ToString() + " : " + commPortSettings.EthPortIPPort;

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649583, null, 7), IPAddressAndPort));

            if (!ccomLayer.Open(commPortSettings.CommPortType, IPAddressAndPort, 0, 0, 1000).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(CommPortSettings.ResolveStringEntry(2, 291403323, '#', '\u0097'), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649883, null, 8));
            ccomLayer.CleanRx();

            if (!ccomLayer.Write(PrinterCommands.InitCommand).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754988, 4, 8L), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
            }

            data = ccomLayer.Read();

            if (data == null)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664755145, 1, 11L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            if (data.Count() != 1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToIOStatus.DecodeString(1334952927, 'R', 4), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            if (data[0] == 255)
            {
                if (!ccomLayer.Write(PrinterCommands.StatusCommand).Item1)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754987, 3, 2L), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                    ccomLayer.Close();
                    return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
                }

                data = ccomLayer.Read();

                if (data == null || data.Length < 2)
                {
                    LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664755176, 5, 2L), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                    ccomLayer.Close();
                    return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
                }

                GSI = (UInt64)((data[0] << 8) | data[1]);
            }
            else
                GSI = (UInt64)(256 | data[0]);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649927, null, 5), GSI));

            if (!ccomLayer.Write(PrinterCommands.ReadCommand).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedLabel(1664754984, 0, 3L), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
            }

            data = ccomLayer.Read();

            if (data == null)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649741, null, 6), CybeNixException.CybeNixError.ERR_PRNNOTFOUND));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToIOStatus.DecodeString(1334952866, '¡', 8), encoding.GetString(data)));

            res = GetPrinterFeatures(ccomLayer);

            if (!res.Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('c', typeof(LogService), 3, 2074027959), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
            }

            FeaturesData = (StatusFlags)res.Item2;

            if (CheckPrinterID((Int32)GSI, encoding.GetString(data)) == false)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('\u0002', typeof(Pp54Printer), 1, 2074027082), CybeNixException.CybeNixError.ERR_PRNTNOTSUP));
                ccomLayer.Close();
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNTNOTSUP);
            }

            // Closed before printerData is filled, so the port is already released when the
            // identity is stored.
            ccomLayer.Close();                                   

            printerData.PrinterGSI = GSI;
            printerData.PrinterFWRel = encoding.GetString(data);
            if (FeaturesData != null)
                printerData.Features = FeaturesData;

            printerData.PrinterAlreadyInit = true;                                    

            // Blocks the calling thread for 200 ms after the port is closed. PrnCom_Init releases
            // the flag only after this method returns, so the flag is held through the pause.
            Thread.Sleep(200);

            LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, ComPortUsb.Create(800649756, null, 7));
            return new CommResult(true);
        }

        /// <summary>
        /// Sends the ping command on a connection the caller has already opened, with the flag
        /// held; this method neither opens nor closes the port. Any non-null reply counts as
        /// success, whatever its content.
        /// </summary>
        public CommResult PrnCom_PingDevice(CommLayer ccomLayer, ref PrinterData printerData, ref CommPortSettings commPortSettings, int timeout)
        {

            Byte[] data;

            if (usingResourceComm == UNLOCK)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedString('\u0091', typeof(SharedHelpers.HelperEntry), 6, 2074027204));
                throw new Exception();
            }

            // IsStatusThreadMode is the flag OpenCommunicationPort reads to choose its log level.
            // Here it is set before the write and read and cleared again on the success path.
            ccomLayer.IsStatusThreadMode = true;

            if (!ccomLayer.Write(PrinterCommands.PingCommand).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(CommPortSettings.ResolveStringEntry(4, 291403481, 'ó', 'Ï'), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                return new CommResult(false, CybeNixException.CybeNixError.ERR_COMMUNICATION);
            }

            // The caller's timeout and true are passed to ReadProtocollData. A null result is the
            // only reply failure this method detects.
            data = ccomLayer.ReadProtocollData(timeout, true);

            if (data == null)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(ComPortUsb.Create(800649762, null, 3), CybeNixException.CybeNixError.ERR_COMMUNICATION));
                return new CommResult(false, CybeNixException.CybeNixError.ERR_PRNNOTFOUND);
            }

            ccomLayer.IsStatusThreadMode = false;
            return new CommResult(true);

        }

        /// <summary>
        /// Asks the printer for its event/status block and parses it into StatusFlags. An empty
        /// reply and data that ParseStatus rejects both return success with no StatusFlags, so
        /// callers must treat feature data as optional. Only a failed write returns failure. Unlike
        /// the other guarded methods, this one closes the layer before throwing when the flag is
        /// not held.
        /// </summary>
        static protected CommResult GetPrinterFeatures(CommLayer ccomLayer)
        {
            Byte[] data;
            StatusFlags Features = null;

            if (usingResourceComm == UNLOCK)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, GalriToStatus.LookupCachedString('\u0094', typeof(LogEntry), 5, 2074027207));
                ccomLayer.Close();
                throw new Exception();
            }

            if (!ccomLayer.Write(PrinterCommands.EventCommand).Item1)
            {
                LogWorker.Write(LogWorker.GetCallerMethodName(), LogWorker.LevelInfo, String.Format(GalriToStatus.LookupCachedString('P', typeof(CeComLayerException), 1, 2074027030), Convert.ToString(PrinterCommands.EventCommand)));
                return new CommResult(false);
            }

            // Reads with arguments 0 and 1000. The whole reply, with its length, is then handed to
            // ParseStatus.
            data = ccomLayer.Read(0, 1000);

            // Zero bytes means no features are reported, and this still counts as success.
            if (data.Length == 0)
                return new CommResult(true);

            Features = new StatusFlags();

            try
            {
                Features.ParseStatus(data, data.Length);
            }
            catch (Exception)
            {
                return new CommResult(true);
            }            

            return new CommResult(true, Features);

        }

        /// <summary>
        /// Returns true when some ScaleTable entry has the given identifier and the release text,
        /// read as a number, is at least that entry's minimum. Commas become dots and parsing uses
        /// the invariant culture, so "1,25" and "1.25" both read as 1.25 on any system locale.
        /// Against a minimum of 1.2 that passes; against 1.3 it fails. An identifier missing from
        /// the table gives false.
        /// </summary>
        static protected bool CheckPrinterID(Int32 iprinterID, String strprinterREL)
        {
            Tuple<Int32, Double> tTemp;
            Double CompatibleVersion;

            for (Int32 i = 0; i < SerialConstants.ScaleTable.Length; i++)
            {
                tTemp = SerialConstants.ScaleTable[i];

                // Several entries may share an identifier. The loop keeps looking after a failed
                // version check, so any one satisfied entry is enough.
                if (iprinterID == tTemp.Item1)
                {
                    strprinterREL = strprinterREL.Replace(",", ".");

                    // NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal
                    // point and an exponent, but no thousands separators. After the comma
                    // replacement, "1,234.5" becomes "1.234.5" and fails to parse for that entry.
                    if (Double.TryParse(strprinterREL, NumberStyles.Float, CultureInfo.InvariantCulture, out CompatibleVersion)
                        && CompatibleVersion >= tTemp.Item2)
                        return true;
                }

            }

            return false;
        }
        #endregion

        #region Constructor
        static LandaBex()
        {

        }

        #endregion

        #region Local Classes
        /// <summary>
        /// NONE (0) is the default value of SelectedModel, and GetPrinterClass compares requests
        /// against these values.
        /// </summary>
        public enum SupportedModels : int {NONE = 0, Pp54Model = 1, PP54_DUAL_FEEDER = 2 };

        #endregion
    }
}

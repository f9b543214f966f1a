/*
 * Runs a process-wide logger. Writers queue text items in a shared list, and a low-priority
 * background thread drains that list into a log file that is renamed once it grows too large.
 * Write and WriteBuffer filter by destination and verbosity, then call Init on first use; Init
 * creates the folder, sets the file path and starts the drain thread. Writers then append under a
 * spin flag taken with Interlocked.CompareExchange, and the drain thread takes the same flag,
 * swaps in a new list and writes to disk after releasing it. Close waits for the queue to empty,
 * stops the thread and clears the state, so a later Write starts everything again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Custom.ChameleonCSharpWrapperE.Internal.Log
{
    [Obfuscation(Feature = "preserve-identity")]
    internal static class Log
    {
        /// <summary>
        /// Drain interval in milliseconds. The thread idles in 25 ms sleeps until this much time
        /// has passed, and Close waits up to three times this value (1500 ms at the default) for
        /// the thread to stop.
        /// </summary>
        public static int TIMECHECKSCHEDULER = 500;
        /// <summary>
        /// Queue shared by all writers and the drain thread; it must be touched only while
        /// usingResourceSchedule holds LOCK. It is null until Init, and the drain thread replaces
        /// it with a new list instead of clearing it.
        /// </summary>
        static private List<LogItem> LstLogObjectSchedule = null;
        /// <summary>
        /// Spin flag: UNLOCK (0) means free and LOCK (1) means held. It is taken by CompareExchange
        /// inside SpinWait.SpinUntil and released with Interlocked.Exchange.
        /// </summary>
        static private int usingResourceSchedule = 0;
        static private Thread threadManageScheduler = null;
        /// <summary>
        /// Both events are manual-reset. Close sets the exit event to end the drain loop, the
        /// thread sets the stopped event as its last action, and Init resets both before starting a
        /// new thread.
        /// </summary>
        static private EventWaitHandle waitHandleThreadManageSchedulerExit = new EventWaitHandle(false, EventResetMode.ManualReset);
        static private EventWaitHandle waitHandleThreadManageSchedulerStopped = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// With LOG_DISABLE, Init, Write, WriteBuffer and MFNAMECLASS return at once. Write queues
        /// only under LOG_TOFILE, while WriteBuffer queues under any value other than LOG_DISABLE.
        /// </summary>
        static private byte bLogDestination = LOG_TOFILE;
        public static byte BLogDestination
        {
            get { return bLogDestination; }
            set { bLogDestination = value; }
        }
        /// <summary>
        /// A message is kept when its level is at or below BLogVerbosity, so with the default
        /// VERBOSITY_ERRORS (2) a VERBOSITY_INFO (4) message is dropped. The level also sets the
        /// indent: level minus one copies of LOGINDENT, so level 4 gives "------".
        /// </summary>
        static public byte VERBOSITY_OFF = 0x00;
        static public byte VERBOSITY_ERRORS = 0x02;
        static public byte VERBOSITY_INFO = 0x04;
        static public byte VERBOSITY_VERBOSE = 0x04;
        static public byte VERBOSITY_DATA = 0x06;
        static public byte VERBOSITY_FUNCTIONS = 0x05;
        static public byte VERBOSITY_DEFAULT = VERBOSITY_ERRORS;
        static public byte VERBOSITY_MAX = 7;
        static public byte VERBOSITY_SUCCESS = 0x04;
        static private byte bLogVerbosity = VERBOSITY_DEFAULT;
        public static byte BLogVerbosity
        {
            get { return bLogVerbosity; }
            set { bLogVerbosity = value; }
        }

        /// <summary>
        /// Guards only the folder creation in Init; the queue is guarded by the spin flag instead.
        /// </summary>
        static private object thisLock = new object();

        /// <summary>
        /// The default log folder is MyDocuments + \CUSTOM + \CuChameleonScanner + \Wrapper. Every
        /// part starts with a backslash, so the result is a Windows path.
        /// </summary>
        public const string PATHCUSTOM = @"\CUSTOM";
        public const string PATHAPP = @"\CuChameleonScanner";
        public const string PATHLOG = @"\Wrapper";
        private static string logFolder = null;
        public const string FILENAME = "ChameleonCSharpWrapper.log";
        public const string FILENAME_LOB = "ChameleonCSharpWrapper.lob";
        /// <summary>
        /// bLogInit is set at the end of Init and cleared by DeInit and Close, and Write and
        /// WriteBuffer call Init while it is false. bLogPathSpecified is set by the LogFolder
        /// setter, and Init then creates only that folder.
        /// </summary>
        private static Boolean bLogInit = false;
        private static Boolean bLogPathSpecified = false;

        public const byte LOG_DISABLE = 0x00;
        public const byte LOG_TOFILE = 0x01;
        public const byte LOG_TONET = 0x02;

        /// <summary>
        /// On the next drain, a log that has reached 20 MiB (20,971,520 bytes) is renamed to a
        /// dated .lob file. At the same time, .lob files last written more than two days ago are
        /// deleted; the day count is negative because it goes straight into AddDays.
        /// </summary>
        public const int MAXLOGFILESIZE = (20 * 1024 * 1024);
        public const int MAXLOGFOLDERIMGSIZE = (600 * 1024 * 1024);
        public const int MAX_LOG_FILES_OLD_DAYS = -2;
        public const string LOGINDENT = "--";
        private const int LOCK = 1;
        private const int UNLOCK = 0;

        static System.Environment.SpecialFolder SpcFolder = System.Environment.SpecialFolder.MyDocuments;

        /// <summary>
        /// Returns the application folder without the \Wrapper suffix and, unlike Init, does not
        /// create it.
        /// </summary>
        public static string GetDefaultPath()
        {
            string defaultPath = "";
            defaultPath = System.Environment.GetFolderPath(SpcFolder);
            defaultPath += PATHCUSTOM;
            defaultPath += PATHAPP;
            return defaultPath;
        }

        /// <summary>
        /// When called with a null module handle, this Win32 function reports the executable of the
        /// current process; Init uses it once to log the application path.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern UInt32 GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In][MarshalAs(UnmanagedType.U4)] int nSize);

        /// <summary>
        /// The setter appends \Wrapper, so reading the value back differs from what was set:
        /// C:\Data reads back as C:\Data\Wrapper. LogFilePath follows the new folder only the next
        /// time Init runs.
        /// </summary>
        public static string LogFolder
        {
            get
            {
                return logFolder;
            }

            set
            {
                logFolder = value;
                logFolder += PATHLOG;
                bLogPathSpecified = true;
            }
        }

        private static string LogFilePath { get; set; }

        /// <summary>
        /// Only clears the flag, so the next Write runs Init again. The folder is created again,
        /// LogFilePath is recomputed and the banner is logged, while the running drain thread is
        /// reused.
        /// </summary>
        public static void DeInit()
        {
            bLogInit = false;
        }

        public static void Init()
        {
            if (bLogDestination == LOG_DISABLE) return;
            if (bLogInit == true) return; //avoid multiple thread


            // Determine where to save the file.
            lock (thisLock)
            {
                // Without a chosen path the default chain is built level by level. CreateDirectory
                // does nothing for a folder that already exists, so repeated Init calls still
                // succeed.
                if (!bLogPathSpecified)
                {
                    logFolder = System.Environment.GetFolderPath(SpcFolder);
                    logFolder += PATHCUSTOM;
                    System.IO.Directory.CreateDirectory(logFolder);

                    logFolder += PATHAPP;
                    System.IO.Directory.CreateDirectory(logFolder);

                    logFolder += PATHLOG;
                    System.IO.Directory.CreateDirectory(logFolder);
                }
                else
                {
                    System.IO.Directory.CreateDirectory(LogFolder);
                }
            }

            #region Fill the log file structures and folder
            // With the default folder this is
            // MyDocuments\CUSTOM\CuChameleonScanner\Wrapper\ChameleonCSharpWrapper.log.
            LogFilePath = LogFolder + @"\" + FILENAME;
            #endregion
            #region Fill the scheduler and presentation
            if (threadManageScheduler == null)
            {
                // The queue is created and the thread started while the spin flag is held, so that
                // no writer adds to a null list. After Close, the items still queued are kept.
                SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceSchedule, LOCK, UNLOCK) == UNLOCK);
                LstLogObjectSchedule ??= new List<LogItem>();
                waitHandleThreadManageSchedulerExit.Reset();
                waitHandleThreadManageSchedulerStopped.Reset();
                threadManageScheduler = new Thread(ThreadManageScheduler);
                // As a background thread it does not keep the process alive, so items still queued
                // when the process ends without Close are not written.
                threadManageScheduler.IsBackground = true;
                threadManageScheduler.Priority = ThreadPriority.Lowest;
                threadManageScheduler.Start();
                Interlocked.Exchange(ref usingResourceSchedule, UNLOCK);
            }

            #endregion
            // The flag is set before the banner Writes so that they do not call Init again. Each
            // banner line still passes the verbosity filter, so at the default ERRORS level none
            // of them is queued.
            bLogInit = true;
            Write("", VERBOSITY_INFO, string.Format("*****************************************"));
            Write("", VERBOSITY_INFO, string.Format("DLL Log Initialize. Verbosity: {0}", BLogVerbosity));
            Write("", VERBOSITY_INFO, string.Format("*****************************************"));
            Write("", VERBOSITY_INFO, string.Format("DLL Path: {0}", Assembly.GetExecutingAssembly().Location));
            Write("", VERBOSITY_INFO, string.Format("DLL Version: {0}", Assembly.GetExecutingAssembly().GetName().Version.ToString()));

            // Sized for MAX_PATH characters; a return of 0 means the call failed, and the
            // application path line is then skipped.
            const Int32 Max_Path = 260;
            StringBuilder sb = new StringBuilder(Max_Path);
            if (GetModuleFileName(IntPtr.Zero, sb, sb.Capacity) != 0)
            {
                Write("", VERBOSITY_INFO, string.Format("Application Path: {0}", System.IO.Path.GetFullPath(sb.ToString())));
            }
        }

        /// <summary>
        /// Polls every 50 ms until the queue is empty, so queued items are written before the exit
        /// event is set. It then waits up to 3 × TIMECHECKSCHEDULER for the stopped event. Any
        /// exception is swallowed, so Close never throws.
        /// </summary>
        public static void Close()
        {
            if (threadManageScheduler != null)
            {
                try
                {
                    if (threadManageScheduler.IsAlive)
                    {
                        do
                        {
                            Thread.Sleep(50);
                        }
                        while (LstLogObjectSchedule.Count > 0);
                        waitHandleThreadManageSchedulerExit.Set();
                        waitHandleThreadManageSchedulerStopped.WaitOne(TIMECHECKSCHEDULER * 3);
                    }
                }
                catch (Exception) { }
                try
                {
                    threadManageScheduler = null; //Ensure everything is stopped
                    bLogInit = false; // the next write starts the thread again
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Each round checks the exit event, then, if items are queued, swaps the queue out under
        /// the spin flag and splits the items into text and binary batches. It writes each batch,
        /// then idles in 25 ms sleeps for up to iTimeCCSpent ms. The exit event is checked with a 1
        /// ms wait at three points, so while idle the thread stops within about one sleep step of
        /// Close setting it.
        /// </summary>
        private static void ThreadManageScheduler()
        {
            const int iUsleep = 25;
            int iTimeCCSpent = TIMECHECKSCHEDULER;
            DateTime dtStart;
            TimeSpan tsDifference;
            List<LogItem> lstLocalLogItems = new List<LogItem>();

            List<LogItemText> lstLocalLogItemsCCLogText = new List<LogItemText>();
            List<LogItemBinary> lstLocalLogItemsCCLogBinary = new List<LogItemBinary>();

            do
            {
                if (waitHandleThreadManageSchedulerExit.WaitOne(1))
                    break;

                // Count is read without the flag as a quick check only. The copy and swap happen
                // under the flag, and the file writes run after it is released, so writers never
                // wait on disk I/O.
                if (LstLogObjectSchedule.Count > 0)
                {
                    //Allow the thread to empty the list
                    //The exchange returns  the initial value that was in usingResource, that would indicate that something was free. Otherwise the thread will try to load again
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceSchedule, LOCK, UNLOCK) == UNLOCK);
                    lstLocalLogItems.AddRange(LstLogObjectSchedule.ToArray());
                    LstLogObjectSchedule = new List<LogItem>();
                    Interlocked.Exchange(ref usingResourceSchedule, UNLOCK);

                    foreach (var item in lstLocalLogItems)
                    {
                        // Compares exact runtime types, so an item whose type is a subclass of
                        // LogItemText or LogItemBinary matches neither branch and is dropped.
                        if (item.GetType() == typeof(LogItemText))
                            lstLocalLogItemsCCLogText.Add((LogItemText)item);
                        else
                            if (item.GetType() == typeof(LogItemBinary))
                            lstLocalLogItemsCCLogBinary.Add((LogItemBinary)item);
                    }

                    if (lstLocalLogItemsCCLogText.Count > 0)
                    {
                        // A log that cannot be rotated or created is skipped like a failed write, so
                        // the thread lives on.
                        try { WriteToLogText(lstLocalLogItemsCCLogText.ToArray()); }
                        catch (Exception) { }
                        lstLocalLogItemsCCLogText = new List<LogItemText>();
                    }
                    if (lstLocalLogItemsCCLogBinary.Count > 0)
                    {
                        WriteToLogBinary(lstLocalLogItemsCCLogBinary.ToArray());
                        lstLocalLogItemsCCLogBinary = new List<LogItemBinary>();
                    }
                    // New lists are used each round; the writers received their own copies made by
                    // ToArray.
                    lstLocalLogItems = new List<LogItem>();
                }

                // The idle wait is measured against the clock, so each round lasts at least
                // iTimeCCSpent ms (500 by default), whatever the actual length of each 25 ms
                // sleep.
                dtStart = DateTime.Now;
                do
                {
                    if (waitHandleThreadManageSchedulerExit.WaitOne(1))
                        break;
                    try { Thread.Sleep(iUsleep); }
                    catch (Exception) { }
                    DateTime dt = DateTime.Now;
                    tsDifference = dt.Subtract(dtStart);
                } while (tsDifference.TotalMilliseconds < iTimeCCSpent);
                if (waitHandleThreadManageSchedulerExit.WaitOne(1))
                    break;
            } while (true);//End of Do While
            waitHandleThreadManageSchedulerStopped.Set();
        }

        /// <summary>
        /// Deletes .lob files last written more than two days ago. The active .log file never
        /// matches the *.lob pattern, so it is never removed here.
        /// </summary>
        private static void CheckLogFilesFolder()
        {
            System.IO.DirectoryInfo di = new DirectoryInfo(LogFolder);
            foreach (var fi in di.GetFiles("*.lob"))
            {
                if (fi.LastWriteTime < DateTime.Now.AddDays(MAX_LOG_FILES_OLD_DAYS))
                {
                    fi.Delete();
                }
            }
        }

        /// <summary>
        /// Builds "TID:" and the managed thread id, then the caller's namespace, class name and
        /// method name, all taken from stack frame 1 (the method that called this one). When
        /// logging is disabled it returns an empty string before walking the stack.
        /// </summary>
        public static string MFNAMECLASS() //return method name and thread number
        {
            if (bLogDestination == Log.LOG_DISABLE) return "";
            string strTID = string.Format("TID:{0:X3} ", Thread.CurrentThread.ManagedThreadId.ToString());
            StackTrace stackTrace = new StackTrace();           // get call stack

            var stackFrame = stackTrace.GetFrame(1);
            var methodBase = stackFrame.GetMethod();
            string strClassName = methodBase.ReflectedType.Name;
            string strNameSpace = methodBase.ReflectedType.Namespace;
            return strTID + strNameSpace + strClassName + "." + stackTrace.GetFrame(1).GetMethod().Name;
        }

        /// <summary>
        /// At VERBOSITY_INFO (4) or above only the exception type and message are logged. Below
        /// that, for example at ERRORS (2), the stack trace and target site are added.
        /// </summary>
        public static void Write(string strMainClassName, byte bVerbosity, Exception exc)
        {
            if (bVerbosity >= VERBOSITY_INFO)
                Write(strMainClassName, bVerbosity, string.Format("*** Exception *** Type:{0} - Message:{1}", exc.GetType().FullName, exc.Message));
            else
                Write(strMainClassName, bVerbosity, string.Format("*** Exception *** Type:{0} - Message:{1} - StackTrace:{2} -  TargetSite:{3}", exc.GetType().FullName, exc.Message, exc.StackTrace, exc.TargetSite));
        }

        /// <summary>
        /// Destination and verbosity are checked before Init, so a disabled or over-verbose message
        /// never starts the logger. The timestamp is taken here, so it records when Write was
        /// called, not when the drain thread wrote the line.
        /// </summary>
        public static void Write(string strMainClassName, byte bVerbosity, string strLogTextMessage)
        {
            string strIndent = "";
            LogItemText ccLogItemTextLogMessage;
            if (bLogDestination == LOG_DISABLE) return;
            if (bVerbosity > bLogVerbosity) return;
            if (!bLogInit) Init();
            
            if (bVerbosity != VERBOSITY_OFF)
            {
                for (int i = 0; i < bVerbosity - 1; i++)
                    strIndent += LOGINDENT;
            }
            // For example, class "Dev", level 2 and message "x" give "[Dev]--x".
            string sLogText = string.Format("[{0}]{1}", strMainClassName, strIndent + strLogTextMessage); //Add thread number
            DateTime dt = DateTime.Now;
            // Outside the format specifiers the 0 is copied literally, so the milliseconds print
            // as a 0 followed by three digits.
            string sLogDate = string.Format("[{0:yyyy-MM-dd HH-mm-ss.0fff}]", dt);

            //Add to the log file
            if (bLogDestination == LOG_TOFILE)
            {
                ccLogItemTextLogMessage = new LogItemText()
                {
                    Verbosity = bVerbosity,
                    CurrentDateTime = sLogDate,
                    LogMessage = sLogText
                };


                //Allow the thread to empty the list
                //The exchange returns  the initial value that was in usingResource, that would indicate that something was free. Otherwise the thread will try to load again
                SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceSchedule, LOCK, UNLOCK) == UNLOCK);
                LstLogObjectSchedule.Add(ccLogItemTextLogMessage);
                Interlocked.Exchange(ref usingResourceSchedule, UNLOCK);
            }
        }

        /// <summary>
        /// Copies ibBufferSize bytes from the pointer to position iOffset of a new array, leaving
        /// the first iOffset bytes zero, so WriteBuffer reads exactly the copied bytes.
        /// </summary>
        public static void WriteBufferFromPtr(string strMainClassName, byte bVerbosity, string strTitle, IntPtr myPointer, int iOffset, int ibBufferSize)
        {
            byte[] bData = new byte[iOffset + ibBufferSize];
            Marshal.Copy(myPointer, bData, iOffset, ibBufferSize);
            WriteBuffer(strMainClassName, bVerbosity, strTitle, bData, iOffset, ibBufferSize);
        }

        /// <summary>
        /// Queues a title line, then one hex-dump line per 16 bytes; each line shows the hex pairs
        /// followed by printable characters (0x20–0x7F) or "." for any other byte. Every item takes
        /// the spin flag on its own, so lines from other threads can land between lines of the
        /// dump. Its timestamp uses a dd/MM/yyyy HH:mm:ss layout, unlike Write.
        /// </summary>
        public static void WriteBuffer(string strMainClassName, byte bVerbosity, string strTitle, byte[] bBuffer, int iOffset, int ibBufferSize)
        {
            string strIndent = "";
            const int ibBytesXLine = 16;
            if (bLogDestination == LOG_DISABLE) return;
            if (bBuffer == null) return;
            if (bVerbosity > bLogVerbosity) return;
            if (!bLogInit) Init();
            
            if (bVerbosity != 0)
            {
                for (int i = 0; i < bVerbosity - 1; i++)
                    strIndent += LOGINDENT;
            }


            DateTime dt = DateTime.Now;
            string lDateTime = string.Format("[{0:dd/MM/yyyy HH:mm:ss.0fff}]", dt);
            string sLogText = "";
            string sOneChar = "";
            string sBytesToAsc = "";
            string strBaseIndent = "     ";
            UTF8Encoding myEncoding1 = new UTF8Encoding();
            strTitle = string.Format("{0}({1} Bytes)", strTitle, ibBufferSize);
            string sMessageTitle = string.Format("[{0}]{1}", strMainClassName, strIndent + strTitle);

            LogItemText logItemTitle;
            logItemTitle = new LogItemText();
            logItemTitle.Verbosity = bVerbosity;
            logItemTitle.CurrentDateTime = lDateTime;
            logItemTitle.LogMessage = sMessageTitle;

            //Allow the thread to empty the list
            //The exchange returns  the initial value that was in usingResource, that would indicate that something was free. Otherwise the thread will try to load again
            SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceSchedule, LOCK, UNLOCK) == UNLOCK);
            LstLogObjectSchedule.Add(logItemTitle);
            Interlocked.Exchange(ref usingResourceSchedule, UNLOCK);

            for (int i = 0; i < ibBufferSize; i++)
            {
                string strTmp;
                strTmp = string.Format("{0:X2}", bBuffer[i + iOffset]);

                if ((bBuffer[i + iOffset] >= 0x20) && (bBuffer[i + iOffset] <= 0x7F))
                    sOneChar = String.Format("{0}", myEncoding1.GetString(bBuffer, i + iOffset, 1));
                else
                    sOneChar = ".";
                sLogText = sLogText + strTmp + " ";
                sBytesToAsc = sBytesToAsc + sOneChar;
                // A line is queued each time 16 characters have built up; 20 bytes give one full
                // line and a 4-byte tail.
                if (sBytesToAsc.Length == ibBytesXLine)
                {
                    logItemTitle = new LogItemText();
                    logItemTitle.Verbosity = bVerbosity;
                    logItemTitle.CurrentDateTime = lDateTime;
                    logItemTitle.LogMessage = sLogText + strBaseIndent + sBytesToAsc;

                    //Allow the thread to empty the list
                    //The exchange returns  the initial value that was in usingResource, that would indicate that something was free. Otherwise the thread will try to load again
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceSchedule, LOCK, UNLOCK) == UNLOCK);
                    LstLogObjectSchedule.Add(logItemTitle);
                    Interlocked.Exchange(ref usingResourceSchedule, UNLOCK);

                    sLogText = "";
                    sBytesToAsc = "";
                }
            }//for
            // The tail is padded with three spaces per missing byte so that its character column
            // lines up with full lines; a 4-byte tail adds 12 × 3 = 36 spaces to the 5-space base.
            if (sLogText.Length > 0)
            {
                for (int i = sBytesToAsc.Length; i < ibBytesXLine; i++)
                    strBaseIndent += "   ";
                logItemTitle = new LogItemText();
                logItemTitle.Verbosity = bVerbosity;
                logItemTitle.CurrentDateTime = lDateTime;
                logItemTitle.LogMessage = sLogText + strBaseIndent + sBytesToAsc;
                //Allow the thread to empty the list
                //The exchange returns  the initial value that was in usingResource, that would indicate that something was free. Otherwise the thread will try to load again
                SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref usingResourceSchedule, LOCK, UNLOCK) == UNLOCK);
                LstLogObjectSchedule.Add(logItemTitle);
                Interlocked.Exchange(ref usingResourceSchedule, UNLOCK);
            }
            
        }

        /// <summary>
        /// Writes each buffer to its own file and never overwrites a file that already exists.
        /// </summary>
        private static void WriteToLogBinary(LogItemBinary[] logitems)
        {
            foreach (var logitem in logitems)
            {
                if (!System.IO.File.Exists(logitem.FilePath))
                    System.IO.File.WriteAllBytes(logitem.FilePath, logitem.Buffer);
            }
        }

        /// <summary>
        /// Called only from the drain thread. A file at or above MAXLOGFILESIZE is renamed to
        /// folder\yyyy-MM-dd_HH-mm-ss_ChameleonCSharpWrapper.lob after old .lob files are purged. A
        /// missing file is then created with a header line. Errors from renaming or creating reach
        /// the caller's try, while errors from appending are swallowed below.
        /// </summary>
        private static void WriteToLogText(LogItemText[] logitems)
        {
            // Check file length
            DateTime logDate = DateTime.Now;
            if (System.IO.File.Exists(LogFilePath))
            {
                System.IO.FileInfo ff = new FileInfo(LogFilePath);
                if (ff.Length >= MAXLOGFILESIZE)
                {
                    CheckLogFilesFolder();
                    string sDateStamped = "";
                    sDateStamped = string.Format(@"{0}\{1:yyyy-MM-dd_HH-mm-ss}_{2}", LogFolder, logDate, FILENAME_LOB);
                    System.IO.File.Move(LogFilePath, sDateStamped);
                }
            }
            if (!System.IO.File.Exists(LogFilePath))
            {
                // Create a file to write to.
                using (System.IO.StreamWriter writer = System.IO.File.CreateText(LogFilePath))
                {
                    string sLogDate = string.Format("[{0:yyyy-MM-dd HH-mm-ss.0fff}]", logDate);
                    writer.WriteLine(sLogDate + "=====================Log file succesfully created=====================");
                }
            }
            try
            {
                // Open the file to write to.
                using (System.IO.StreamWriter writer = System.IO.File.AppendText(LogFilePath))
                {
                    // Write to the file.
                    foreach (var logitem in logitems)
                        writer.WriteLine(logitem.CurrentDateTime + logitem.LogMessage);
                }
            }
            catch (Exception)
            {
                // We shouldn't bring down the app if we can't write to the file.
            }
        }

    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;

namespace App.Logging
{
    internal static partial class LogWorker
    {
        // LOGGING /////////////////////////////////////////////////////////////////
        public const string CustomFolder = @"\CUSTOM";
        public const string ProductFolder = @"\CybeNix"; // directory containing everything related to this process
        public const string LogFolder = @"\Log";
        public const string ImagesFolder = @"\Images";
        public const string StatusLogFileName = "status.log";
        public const string StatusBackupFileName = "status.lob";
        public const byte StatusOk = 0;
        public const byte StatusWarning = 1;
        public const byte StatusError = 2;
        public const int MaxLogFileBytes = 20971520; // 20 MB
        public const int MaxFolderBytes = 104857600; // 100 MB
        public const int RetryLimit = 2;
        public const string Separator = "--";

        private const byte Step0 = 0;
        private const byte Step1 = 1;
        private const byte Step2 = 2;
        private const byte Step3 = 3;
        private const byte Step4 = 4;
        private const byte Step5 = 5;
        private const byte Step6 = 6;

        private const int LockTaken = 1;
        private const int LockFree = 0;

        public static int WaitTimeoutMs = 500;

        public static byte LevelTrace = 0;
        public static byte LevelDebug = 2;
        public static byte LevelInfo = 1;
        public static byte LevelWarning = 2;

        public static byte LevelError = 4;
        public static byte LevelFatal = 3;
        public static byte LevelCritical = 5;
        public static byte LevelAlarm = 6;

        public static byte DefaultLevel = 1;

        public static byte ArchiveLevel = 5;

        static List<ConfigBase> queue = null;
        static int queueLock = 0;
        static Thread workerThread = null;

        private static EventWaitHandle signalEvent = new EventWaitHandle(false,
            EventResetMode.ManualReset);
        private static EventWaitHandle stopEvent = new EventWaitHandle(false,
            EventResetMode.ManualReset);

        private static byte currentState = 1;

        private static byte maxLevel = DefaultLevel;

        private static object syncRoot = new object();

        private static bool initialized = false;

        private static Environment.SpecialFolder baseFolder = Environment.SpecialFolder.Personal;
        private static string logDirectory;
        private static string logFilePath;
        private static string rootPath;
        private static bool optionEnabled;

        public static string LogDirectory { get { return logDirectory; } set { logDirectory = value; } }

        public static string LogFilePath { get { return logFilePath; } set { logFilePath = value; } }
        
        public static string RootPath { get { return rootPath; } set { rootPath = value; } }

        public static bool OptionEnabled { get { return optionEnabled; } set { optionEnabled = value; } }

        public static byte CurrentState { get { return currentState; } set { currentState = value; } }

        public static byte MaxLevel { get { return maxLevel; } set { maxLevel = value; } }

        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern uint GetModuleFileName(
        [In] IntPtr hModule,
        [Out] StringBuilder lpFilename,
        [In][MarshalAs(UnmanagedType.U4)] int nSize);

        /// <summary>
        /// Signals the logging thread to finish and waits for it
        /// </summary>
        public static void StopWorker()
        {
            if (workerThread != null)
            {
                try
                {
                    if (workerThread.IsAlive)
                    {
                        signalEvent.Set();

                        stopEvent.WaitOne(WaitTimeoutMs * 3);
                    }
                }
                catch (Exception)
                {
                }

                try
                {
                    workerThread = null;
                }
                catch (Exception)
                {
                }
            }
        }

        static void ProcessQueue()
        {
            int timeout = WaitTimeoutMs;
            List<ConfigBase> listLog = new List<ConfigBase>();
            List<LabelText> listArea = new List<LabelText>();
            List<PageImage> listLogFiles = new List<PageImage>();
            List<BinaryPayload> listPrintedPaper = new List<BinaryPayload>();
            while (!signalEvent.WaitOne(1))
            {
                if (queue.Count > 0)
                {
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
                    listLog.AddRange(queue.ToArray());
                    queue = new List<ConfigBase>();
                    Interlocked.Exchange(ref queueLock, LockFree);

                    foreach (ConfigBase entry in listLog)
                    {
                        if (entry.GetType() == typeof(LabelText))
                            listArea.Add((LabelText)entry);
                        else if (entry.GetType() == typeof(PageImage))
                            listLogFiles.Add((PageImage)entry);
                        else if (entry.GetType() == typeof(BinaryPayload))
                            listPrintedPaper.Add((BinaryPayload)entry);
                    }
                    if (listArea.Count > 0)
                    {
                        WriteTextEntries(listArea.ToArray());
                        listArea = new List<LabelText>();
                    }
                    if (listLogFiles.Count > 0)
                    {
                        SaveImages(listLogFiles.ToArray());
                        listLogFiles = new List<PageImage>();
                    }
                    if (listPrintedPaper.Count > 0)
                    {
                        SavePayloads(listPrintedPaper.ToArray());
                        listPrintedPaper = new List<BinaryPayload>();
                    }
                    listLog = new List<ConfigBase>();
                }
                DateTime start = DateTime.Now;
                while (!signalEvent.WaitOne(1))
                {
                    try
                    {
                        Thread.Sleep(25);
                    }
                    catch (Exception)
                    {
                    }
                    TimeSpan elapsed = DateTime.Now.Subtract(start);
                    if (elapsed.TotalMilliseconds >= timeout)
                        break;
                }
            }
            stopEvent.Set();
        }

        static void CleanupLogDirectory()
        {
            var dir = new DirectoryInfo(LogDirectory);
            FileInfo[] files = dir.GetFiles(Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(4, 291402917, '\u008A', '\u00B9'));
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i];
                if (file.LastWriteTime < DateTime.Now.AddDays(2))
                    file.Delete();
            }
        }

        public static string GetCallerMethodName()
        {
            if (currentState == 0) return Custom.PP54SM.GalriToIOStatus.DecodeString(1334952504, 'Z', 0);
            int threadId = Thread.CurrentThread.ManagedThreadId;
            string sDate = string.Format(Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650345, null, 2), threadId.ToString());
            StackTrace st = new StackTrace();
            string sName = st.GetFrame(1).GetMethod().ReflectedType.Name;
            return string.Concat(sDate, sName, Custom.PP54SM.GalriToStatus.LookupCachedLabel(1664754968, 1, 10L), st.GetFrame(1).GetMethod().Name);
        }

        public static void LogException(string source, byte level, Exception exception)
        {
            if (level >= LevelFatal)
            {
                Write(source, level, string.Format(
                    Custom.PP54SM.GalriToStatus.LookupCachedString('C', typeof(Custom.PP54SM.Communication.CeComLayerException.CeComLayerError), 8, 2074026331),
                    exception.GetType().FullName,
                    exception.Message));
                return;
            }
            Write(source, level, string.Format(
                Custom.PP54SM.GalriToStatus.LookupCachedString('L', typeof(StatusFlags), 0, 2074026119),
                exception.GetType().FullName,
                exception.Message,
                exception.StackTrace,
                exception.TargetSite));
        }

        public static string QueueImage(byte level, Bitmap image, string name)
        {
            if (currentState == 0) return Custom.PP54SM.GalriToIOStatus.DecodeString(1334952505, 'i', 1);
            if (level > maxLevel) return Custom.PP54SM.GalriToIOStatus.DecodeString(1334952508, '\u0001', 4);
            if (!initialized)
                Initialize();
            DateTime now = DateTime.Now;
            string label = string.Format(Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(0, 291402932, '$', '%'), now);

            string[] args = new string[6];
            args[0] = RootPath;
            args[1] = Custom.PP54SM.GalriToStatus.LookupCachedString('\u00EB', typeof(Timeouts), 2, 2074027370);
            args[2] = label;
            args[3] = Custom.PP54SM.GalriToStatus.LookupCachedString('\u00FB', typeof(Custom.PP54SM.CybeNix.EjectionChannel), 6, 2074027150);
            args[4] = name;
            args[5] = Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650651, null, 6);
            string filePath = string.Concat(args);
            PageImage data = new PageImage();
            data.Priority = level;
            ((ConfigBase)data).Label = label;
            data.Label = new Bitmap(image);
            data.Title = filePath;
            data.Format = ImageFormat.Jpeg;
            SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
            queue.Add(data);
            Interlocked.Exchange(ref queueLock, LockFree);
            return filePath;
        }

        public static string QueueBinary(byte level, byte[] payload, string name)
        {
            if (currentState == 0) return Custom.PP54SM.GalriToIOStatus.DecodeString(1334952506, 'n', 2);
            if (level > maxLevel) return Custom.PP54SM.GalriToIOStatus.DecodeString(1334952507, '\u00EC', 3);
            if (!initialized) Initialize();
            DateTime now = DateTime.Now;
            string label = string.Format(Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(8, 291402940, '\u00A5', '\u00F7'), now);

            string[] args = new string[5];
            args[0] = RootPath;
            args[1] = Custom.PP54SM.GalriToStatus.LookupCachedString('\u00BB', typeof(Response), 0, 2074027368);
            args[2] = label;
            args[3] = Custom.PP54SM.GalriToStatus.LookupCachedString('\u00C5', typeof(Custom.PP54SM.CybeNix.SearchArea), 8, 2074027136);
            args[4] = name;
            string filePath = string.Concat(args);
            BinaryPayload data = new BinaryPayload();
            data.Priority = level;
            ((ConfigBase)data).Label = label;
            data.Payload = payload;
            data.Label = filePath;
            SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
            queue.Add(data);
            Interlocked.Exchange(ref queueLock, LockFree);
            return filePath;
        }
        
        public static void QueueFormattedEntry(string source, byte level, string message, byte[] data, int offset, int length)
        {
            string indent = Custom.PP54SM.GalriToIOStatus.DecodeString(1334952508, '\u00BF', 4);
            int bytesPerLine = 16;
            if (currentState == 0) return;
            if (data == null) return;
            if (level > maxLevel) return;
            if (!initialized)
            {
                Initialize();
            }
            if (level != 0)
            {
                for (int i = 0; i < level - 1; i++)
                {
                    indent = indent + Custom.PP54SM.GalriToStatus.LookupCachedLabel(1664753686, 4, 8L);
                }
            }

            DateTime now = DateTime.Now;
            string label = string.Format(Custom.PP54SM.GalriToStatus.LookupCachedLabel(1664753681, 4, 8L), now);

            string hexPart = Custom.PP54SM.GalriToIOStatus.DecodeString(1334952506, '\u00E5', 2);
            string textPart = Custom.PP54SM.GalriToIOStatus.DecodeString(1334952496, '\u00C1', 8);

            UTF8Encoding encoding = new UTF8Encoding();

            message = string.Format(Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650647, null, 1), message, length);
            string header = string.Format(Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(6, 291402927, '\f', '\u00A8'), source, indent + message);

            LabelText entry = new LabelText();
            entry.Priority = level;
            entry.Label = label;
            entry.Text = header;
            SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
            queue.Add(entry);
            Interlocked.Exchange(ref queueLock, LockFree);

            string gap = Custom.PP54SM.GalriToIOStatus.DecodeString(1334953622, '<', 4);
            for (int i = 0; i < length; i++)
            {
                string hex = string.Format(Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650630, null, 3), data[i + offset]);
                string text;
                if (data[i + offset] < 32 || data[i + offset] > 127)
                {
                    text = Custom.PP54SM.GalriToStatus.LookupCachedLabel(1664754968, 1, 14L);
                }
                else
                {
                    text = string.Format(Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650220, null, 2), encoding.GetString(data, i + offset, 1));
                }
                hexPart = string.Concat(hexPart, hex, Custom.PP54SM.GalriToIOStatus.DecodeString(1334953610, 'Z', 0));
                textPart = textPart + text;
                if (textPart.Length == bytesPerLine)
                {
                    entry = new LabelText();
                    entry.Priority = level;
                    entry.Label = label;
                    entry.Text = string.Concat(hexPart, gap, textPart);
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
                    queue.Add(entry);
                    Interlocked.Exchange(ref queueLock, LockFree);

                    hexPart = Custom.PP54SM.GalriToIOStatus.DecodeString(1334952508, '(', 4);
                    textPart = Custom.PP54SM.GalriToIOStatus.DecodeString(1334952510, '\u00DB', 6);
                }
            }

            if (hexPart.Length > 0)
            {
                for (int i = textPart.Length; i < bytesPerLine; i++)
                {
                    gap += Custom.PP54SM.CommunicationPorts.ComPortUsb.Create(800650684, null, 0);
                }
                entry = new LabelText();
                entry.Priority = level;
                entry.Label = label;
                entry.Text = hexPart + gap + textPart;
                SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
                queue.Add(entry);
                Interlocked.Exchange(ref queueLock, LockFree);
            }
        }

        private static void SaveImages(PageImage[] images)
        {
            if (ByteConverter.GetDirectorySize(RootPath) >= MaxFolderBytes)
            {
                DirectoryInfo dir = new DirectoryInfo(RootPath);
                foreach (FileInfo file in dir.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo sub in dir.GetDirectories())
                {
                    sub.Delete(true);
                }
            }
            foreach (PageImage image in images)
            {
                if (File.Exists(image.Title)) continue;
                image.Label.Save(image.Title, image.Format);
            }
        }

        private static void SavePayloads(BinaryPayload[] payloads)
        {
            foreach (BinaryPayload payload in payloads)
            {
                if (File.Exists(payload.Label)) continue;
                File.WriteAllBytes(payload.Label, payload.Payload);
            }
        }

        private static void WriteTextEntries(LabelText[] entries)
        {
            DateTime now = DateTime.Now;
            if (File.Exists(LogFilePath))
            {
                FileInfo info = new FileInfo(LogFilePath);
                if (info.Length >= MaxLogFileBytes)
                {
                    CleanupLogDirectory();
                    string content = string.Format(
                        Custom.PP54SM.GalriToStatus.LookupCachedString('\u008A', typeof(Custom.PP54SM.Events.GenericEventArgs), 5, 2074026195),
                        LogDirectory, now, Custom.PP54SM.GalriToStatus.LookupCachedLabel(1664753701, 0, 2L));
                    File.WriteAllText(LogFilePath, content);
                }
            }

            if (!File.Exists(LogFilePath))
            {
                StreamWriter writer = File.CreateText(LogFilePath);
                try
                {
                    string firstLine = string.Format(Custom.PP54SM.Communication.CommPortSettings.ResolveStringEntry(3, 291402935, ':', '\u00D1'), now);
                    writer.WriteLine(firstLine + Custom.PP54SM.GalriToIOStatus.DecodeString(1334953612, '\u00AD', 2));
                }
                finally
                {
                    if (writer != null)
                    {
                        ((IDisposable)writer).Dispose();
                    }
                }
            }
            try
            {
                StreamWriter streamWriter = File.AppendText(LogFilePath);
                try
                {
                    foreach (LabelText entry in entries)
                    {
                        streamWriter.WriteLine(string.Concat(entry.Label, entry.Text));
                    }
                }
                finally
                {
                    if (streamWriter != null)
                    {
                        ((IDisposable)streamWriter).Dispose();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

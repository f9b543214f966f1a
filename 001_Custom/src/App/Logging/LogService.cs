/*
 * Collects log entries from calling threads into a shared pending list and writes them to disk on
 * one background worker thread. WriteLogEntry and EnqueueBinaryEntry (and LogException, which
 * calls WriteLogEntry) check loggingState and compare the level with activePriority. They call
 * StartWorker on first use and append LabelText entries while holding a spin lock on queueLock.
 * RunWorker takes the pending list out under the same lock, sorts the batch by entry type and
 * hands the text, image and binary groups to their writers, then pauses for about PollIntervalMs
 * before the next pass. StopWorker signals stopRequested and waits on workerStopped, which
 * RunWorker sets when it exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;

using Custom.PP54SM;
using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;
using Custom.PP54SM.Printer;

namespace App.Logging
{

    /// <summary>
    /// Communication log class.
    /// </summary>
    internal static partial class LogService
    {
        /// <summary>
        /// The folder constants begin with a backslash, so they can be appended directly to a base
        /// path string.
        /// </summary>
        public const string CustomFolder = "\\CUSTOM";

        public const string PP54Folder = "\\CybeNix";

        public const string LogFolder = "\\Log";

        public const string ImagesFolder = "\\Images";

        public const string CommLogFileName = "comm.log";

        public const string CommLobFileName = "comm.lob";

        public const byte SeverityLow = 0;

        public const byte SeverityMedium = 1;

        public const byte SeverityHigh = 2;

        /// <summary>
        /// Max. log file size before the log file is archived.
        /// </summary>
        public const int MaxLogFileSize = 20971520;

        /// <summary>
        /// 104857600 bytes is 100 × 1024 × 1024, five times MaxLogFileSize (20971520 = 20 × 1024 ×
        /// 1024). WriteTextEntries compares MaxLogFileSize with the current log file length.
        /// </summary>
        public const int MaxLogTotalSize = 104857600;

        public const int RetryCount = 2;

        public const string SeparatorText = "--";

        private const byte Level0 = 0;

        private const byte Level1 = 1;

        private const byte Level2 = 2;

        private const byte Level3 = 3;

        private const byte Level4 = 4;

        private const byte Level5 = 5;

        private const byte Level6 = 6;

        /// <summary>
        /// queueLock holds LockTaken while one thread owns pendingEntries. Callers move it from
        /// LockFree to LockTaken with Interlocked.CompareExchange and set it back with
        /// Interlocked.Exchange.
        /// </summary>
        private const int LockTaken = 1;

        private const int LockFree = 0;


        /// <summary>
        /// RunWorker copies this value once when it starts, so a later change does not affect a
        /// worker that is already running. StopWorker passes three times this value (1500 ms at the
        /// default of 500) to WaitForHandle.
        /// </summary>
        public static int PollIntervalMs = 500;

        public static byte ModeDefault = 0;

        public static byte ModeBuffered = 2;

        public static byte ModeDirect = 1;

        public static byte ModeStreamed = 2;

        /// <summary>
        /// Levels are compared numerically as level &lt;= activePriority. With ActivePriority set
        /// to PriorityHigh (4), levels 0 to 4 pass, including PriorityMedium (3), while PriorityLow
        /// (5) and PriorityIdle (6) are dropped.
        /// </summary>
        public static byte PriorityHigh = 4;

        public static byte PriorityMedium = 3;

        public static byte PriorityLow = 5;

        public static byte PriorityIdle = 6;

        public static byte PriorityNone = 0;


        /// <summary>
        /// Entries waiting to be written by the log thread.
        /// </summary>
        private static List<ConfigBase> pendingEntries;

        /// <summary>
        /// Spin lock guarding the pending entries.
        /// </summary>
        private static int queueLock;

        /// <summary>
        /// The thread that writes the queued log entries.
        /// </summary>
        private static Thread workerThread;

        /// <summary>
        /// Signalled when the log thread has to stop.
        /// </summary>
        private static EventWaitHandle stopRequested;

        /// <summary>
        /// Signalled when the log thread has finished.
        /// </summary>
        private static EventWaitHandle workerStopped;

        /// <summary>
        /// At 0, the entry methods return at once and GetCallingMethodName skips its stack walk.
        /// WriteLogEntry queues text only at 1, while EnqueueBinaryEntry queues for any nonzero
        /// value.
        /// </summary>
        private static byte loggingState;

        /// <summary>
        /// The log level in use - any log calls of this level or below will be logged.
        /// </summary>
        private static byte activePriority;

        private static object syncRoot;

        /// <summary>
        /// The entry methods read this flag and call StartWorker while it is false.
        /// </summary>
        private static bool workerStarted;

        private static Environment.SpecialFolder baseFolder;

        private static string logDirectory;

        private static string logFilePath;

        private static string logFileName;


        /// <summary>
        /// The Win32 call writes a module path into the StringBuilder, up to size characters, and
        /// returns the number of characters written. SetLastError lets Marshal.GetLastWin32Error
        /// report a failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        private static extern uint GetModuleFileName([In] IntPtr module, [Out] StringBuilder fileName, [In] [MarshalAs(UnmanagedType.U4)] int size);


        /// <summary>
        /// DeleteOldLogFiles scans this directory, and WriteTextEntries places archived log files
        /// in it.
        /// </summary>
        public static string LogDirectory
        {
            get => logDirectory;
            set => logDirectory = value;
        }


        /// <summary>
        /// The full path and filename of the communication log file.
        /// </summary>
        public static string LogFilePath
        {
            // WriteTextEntries uses this path to check the file size, to archive and recreate the
            // file, and to append each batch.
            get => logFilePath;
            set => logFilePath = value;
        }


        public static string LogFileName
        {
            get => logFileName;
            set => logFileName = value;
        }


        /// <summary>
        /// See loggingState for how the value 0, the value 1 and other values are handled.
        /// </summary>
        public static byte LoggingState
        {
            get => loggingState;
            set => loggingState = value;
        }


        /// <summary>
        /// The log level in use - any log calls of this level or below will be logged.
        /// </summary>
        public static byte ActivePriority
        {
            get => activePriority;
            set => activePriority = value;
        }


        /// <summary>
        /// Shuts down the log thread.
        /// </summary>
        public static void StopWorker()
        {
            // Nothing to stop if no worker thread was recorded.
            if (workerThread == null)
            {
                return;
            }

            try
            {
                if (workerThread.IsAlive)
                {
                    // Setting stopRequested ends RunWorker's outer loop and also its inner pause
                    // loop, which polls it every millisecond. RunWorker then sets workerStopped.
                    stopRequested.Set();
                    // Any exception in signalling or waiting is swallowed, so StopWorker never
                    // throws to its caller.
                    Pp54Printer.WaitForHandle<WaitHandle>(workerStopped, PollIntervalMs * 3, 568, 619);
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // The reference is cleared even if the wait failed. A later call then returns at
                // the first check.
                workerThread = null;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Log thread loop: takes the queued entries and hands them to their writers until a stop is requested.
        /// </summary>
        private static void RunWorker()
        {
            // The interval is copied once, so every pause in this worker uses the value
            // PollIntervalMs had when the worker started.
            int interval = PollIntervalMs;

            // The per-type lists are created once and replaced after each handoff, so the arrays
            // passed to the writers never share a list that is refilled later.
            List<ConfigBase> entries = new List<ConfigBase>();
            List<LabelText> textEntries = new List<LabelText>();
            List<PageImage> imageEntries = new List<PageImage>();
            List<BinaryPayload> binaryEntries = new List<BinaryPayload>();

            // Each pass drains the queue once and then pauses. The loop exits once WaitForHandle
            // reports stopRequested.
            while (!Pp54Printer.WaitForHandle<WaitHandle>(stopRequested, 1, 746, 697))
            {
                // Count is read before the lock is taken, so an empty queue costs no lock.
                if (pendingEntries.Count > 0)
                {
                    // The copy is made under the lock. pendingEntries is then replaced with a
                    // fresh list before the lock is released, so producers are blocked only for
                    // the copy and never for the file writes that follow.
                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
                    entries.AddRange(pendingEntries.ToArray());

                    pendingEntries = new List<ConfigBase>();
                    Interlocked.Exchange(ref queueLock, LockFree);

                    // Each entry is tested against LabelText, then PageImage, then BinaryPayload.
                    // Only the first match is used, and an entry matching none of the three is not
                    // written.
                    foreach (ConfigBase entry in entries)
                    {
                        if (Pp54Printer.IsSameOrSubclassType<Type, Type>(PP54DualFeeder.GetObjectType<object>(entry, 236, 227), typeof(LabelText), 8, 62))
                        {
                            textEntries.Add((LabelText)entry);
                        }
                        else if (Pp54Printer.IsSameOrSubclassType<Type, Type>(PP54DualFeeder.GetObjectType<object>(entry, 405, 410), typeof(PageImage), 96, 86))
                        {
                            imageEntries.Add((PageImage)entry);
                        }
                        else if (Pp54Printer.IsSameOrSubclassType<Type, Type>(PP54DualFeeder.GetObjectType<object>(entry, 255, 240), typeof(BinaryPayload), 736, 726))
                        {
                            binaryEntries.Add((BinaryPayload)entry);
                        }
                    }

                    // Within one batch, text is written first, then images, then binary payloads,
                    // whatever order they were queued in.
                    if (textEntries.Count > 0)
                    {
                        WriteTextEntries(textEntries.ToArray());
                        textEntries = new List<LabelText>();
                    }

                    if (imageEntries.Count > 0)
                    {
                        WriteImageEntries(imageEntries.ToArray());
                        imageEntries = new List<PageImage>();
                    }

                    if (binaryEntries.Count > 0)
                    {
                        WriteBinaryEntries(binaryEntries.ToArray());
                        binaryEntries = new List<BinaryPayload>();
                    }

                    // The whole batch has now been handed off, so the combined list is replaced to
                    // start the next pass empty.
                    entries = new List<ConfigBase>();
                }

                DateTime start = SerialDevice.GetCurrentTime(665, 651);

                // The pause is broken into roughly 25 ms sleeps. A stop request is then seen
                // within one sleep rather than after the full interval. Example: at 500 ms the
                // loop runs about 19 times before elapsed reaches the interval.
                while (!stopRequested.WaitOne(1))
                {
                    try
                    {
                        Thread.Sleep(25);
                    }
                    catch (Exception)
                    {
                    }

                    DateTime now = DateTime.Now;
                    TimeSpan elapsed = now.Subtract(start);

                    // Elapsed time is measured from the value read before the loop against
                    // DateTime.Now. The pass ends once at least interval milliseconds have gone
                    // by.
                    if (elapsed.TotalMilliseconds >= interval)
                    {
                        break;
                    }
                }
            }

            // This lets the wait in StopWorker finish. It runs only after the current batch has
            // been written.
            workerStopped.Set();
        }


        /// <summary>
        /// Deletes older log files from the log directory.
        /// </summary>
        private static void DeleteOldLogFiles()
        {
            // Called only from WriteTextEntries, inside its try block. An exception here, for
            // example from a Delete, is swallowed there and also skips the archive move that
            // follows.
            DirectoryInfo directory = new DirectoryInfo(LogDirectory);
            FileInfo[] files = directory.GetFiles(CommPortSettings.ResolveStringEntry(2, 291402915, 'V', 'P'));

            for (int i = 0; i < files.Length; i++)
            {
                FileInfo file = files[i];
                // Each file's last write time is checked on its own, and the current time is read
                // again for every file.
                DateTime fileTime = ComPortUsb.GetLastWriteTime<FileSystemInfo>(file, 78, 104);
                DateTime now = SerialDevice.GetCurrentTime(967, 981);

                if (PP54DualFeeder.IsEarlierThan(fileTime, ComPortUsb.AddDays(ref now, 2d, 483, 'ǚ'), '1', '\u000E'))
                {
                    file.Delete();
                }
            }
        }


        /// <summary>
        /// Gets a description of the calling thread and method.
        /// </summary>
        public static string GetCallingMethodName()
        {
            // When logging is off, a fixed string is returned and no stack trace is built.
            if (loggingState == 0)
            {
                return GalriToIOStatus.DecodeString(1334952511, 'Â', 7);
            }

            string format = ComPortUsb.Create(800650349, null, 6);
            int threadId = SharedHelpers.GetCurrentThread(719, 'ʰ').ManagedThreadId;
            string prefix = SerialDevice.FormatString<string, object>(format, threadId.ToString(), 'ɑ', 579);

            // Frame 0 of a new StackTrace is this method, so frame 1 is its immediate caller. Both
            // the type name and the method name come from that frame.
            StackTrace stackTrace = new StackTrace();

            string typeName = Pp54Printer.GetReflectedType<MemberInfo>(
                GalriToIOStatus.GetFrameMethod<StackFrame>(
                    SerialDevice.GetStackFrame<StackTrace>(stackTrace, 1, 657, 'ˌ'),
                    'û',
                    141),
                498,
                416).Name;

            // The result is built as the thread prefix, the caller's type name, a separator and
            // the caller's method name.
            return string.Concat(prefix, typeName, GalriToStatus.LookupCachedLabel(1664754971, 2, 15L), stackTrace.GetFrame(1).GetMethod().Name);
        }

        /// <summary>
        /// Logs an exception to the log file.
        /// </summary>
        /// <param name="source">The source of the log entry.</param>
        /// <param name="level">The log level of the message.</param>
        /// <param name="exception">The exception information.</param>
        public static void LogException(string source, byte level, Exception exception)
        {
            // Levels 0 to 2 log the exception type, message, stack trace and target site. Level 3
            // and above log only the type and message. Either way, WriteLogEntry still drops the
            // entry if the level exceeds activePriority.
            if (level < 3)
            {
                WriteLogEntry(source, level, string.Format(
                    GalriToStatus.LookupCachedString('ï', typeof(BinaryPayload), 3, 2074026116),
                    new object[]
                    {
                        SerialDevice.GetTypeFullName<Type>(CeComLayerException.GetExceptionType<Exception>(exception, 42, 'B'), 346, 272),
                        exception.Message,
                        exception.StackTrace,
                        exception.TargetSite
                    }));
            }
            else
            {
                WriteLogEntry(source, level, GalriToStatus.FormatMessage<object, string, object>(
                    GalriToStatus.LookupCachedString('ê', typeof(ComPortSerial.COMMCONFIG), 6, 2074026325),
                    SerialDevice.GetTypeFullName<Type>(CeComLayerException.GetExceptionType<Exception>(exception, 897, 'ϩ'), 808, 866),
                    GalriToStatus.GetExceptionMessage<Exception>(exception, 680, 647),
                    547,
                    538));
            }
        }


        /// <summary>
        /// Adds a text entry to the log queue.
        /// </summary>
        /// <param name="source">The source of the log entry.</param>
        /// <param name="level">The log level of the message.</param>
        /// <param name="text">The text to log.</param>
        public static void WriteLogEntry(string source, byte level, string text)
        {
            string indent = GalriToIOStatus.DecodeString(1334952510, 'z', 6);

            if (loggingState == 0)
            {
                return;
            }

            // Example: with the default activePriority of 0 (PriorityNone), a level 1 call returns
            // here and only level 0 entries are queued.
            if (level > activePriority)
            {
                return;
            }

            if (!workerStarted)
            {
                StartWorker();
            }

            if (level != 0)
            {
                // The indent piece is appended level − 1 times, so levels 0 and 1 get no extra
                // indent and level 3 gets two pieces.
                for (int i = 0; i < level - 1; i++)
                {
                    indent = CommPortSettings.ConcatStrings<string, string>(indent, GalriToStatus.LookupCachedLabel(1664753686, 4, 2L), 462, 485);
                }
            }

            string message = GalriToStatus.FormatMessage<object, string, object>(
                CommPortSettings.ResolveStringEntry(8, 291402913, '\u008C', 'p'),
                source,
                CommPortSettings.ConcatStrings<string, string>(indent, text, 510, 469),
                41,
                16);

            // The timestamp is taken at enqueue time, not when the worker writes the entry. Lines
            // keep their call time even if the write is delayed.
            DateTime now = SerialDevice.GetCurrentTime(392, 410);

            string label = SerialDevice.FormatString<string, object>
            (
                CommPortSettings.ResolveStringEntry(4, 291402928, '&', '\u0085'),
                now,
                'ʪ',
                696
            );

            // Other nonzero loggingState values pass the filters above but queue nothing here.
            if (loggingState == 1)
            {
                LabelText entry = new LabelText();
                entry.Priority = level;
                entry.Label = label;
                entry.Text = message;

                // The spin lock is held only around the Add, which keeps the time producers and
                // the worker block each other short.
                SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
                pendingEntries.Add(entry);

                Interlocked.Exchange(ref queueLock, LockFree);
            }
        }


        /// <summary>
        /// Adds a text entry followed by a hex dump of the given bytes to the log queue.
        /// </summary>
        /// <param name="source">The source of the log entry.</param>
        /// <param name="level">The log level of the message.</param>
        /// <param name="text">The text to log.</param>
        /// <param name="data">The bytes to log.</param>
        /// <param name="offset">The start position in the array of bytes to log.</param>
        /// <param name="count">The number of bytes to log.</param>
        public static void EnqueueBinaryEntry(string source, byte level, string text, byte[] data, int offset, int count)
        {
            string indent = GalriToIOStatus.DecodeString(1334952496, 'Ç', 8);
            // Each full dump line covers 16 bytes. The loop below queues a line when the text
            // column reaches this length.
            int bytesPerLine = 16;

            if (loggingState == 0)
            {
                return;
            }

            // A null data array is ignored silently. offset + count must not exceed data.Length:
            // otherwise indexing throws partway through, after the header and earlier lines were
            // already queued.
            if (data == null)
            {
                return;
            }

            if (level > activePriority)
            {
                return;
            }

            if (!workerStarted)
            {
                StartWorker();
            }

            if (level != 0)
            {
                for (int i = 0; i < level - 1; i++)
                {
                    indent = CommPortSettings.ConcatStrings<string, string>(indent, GalriToStatus.LookupCachedLabel(1664753681, 3, 0L), 503, 476);
                }
            }

            DateTime now = SerialDevice.GetCurrentTime(149, 135);
            string label = SerialDevice.FormatString<string, object>(GalriToStatus.LookupCachedLabel(1664753683, 6, 2L), now, 'Ť', 374);

            string hexPart = GalriToIOStatus.DecodeString(1334952511, 'Y', 7);
            string textPart = GalriToIOStatus.DecodeString(1334952509, '\u0088', 5);

            UTF8Encoding encoding = new UTF8Encoding();

            // The header text has the byte count added, and is queued as its own entry before any
            // dump lines.
            text = GalriToStatus.FormatMessage<object, string, object>(ComPortUsb.Create(800650647, null, 1), text, count, 842, 883);

            string message = GalriToStatus.FormatMessage<object, string, object>(
                CommPortSettings.ResolveStringEntry(0, 291402921, 'm', '\u0089'),
                source,
                CommPortSettings.ConcatStrings<string, string>(indent, text, 130, 169),
                477,
                484);

            LabelText entry = new LabelText();
            entry.Priority = level;
            entry.Label = label;
            entry.Text = message;

            // The lock is released between lines, so another thread's entry can be queued between
            // two lines of the same dump.
            SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
            pendingEntries.Add(entry);
            Interlocked.Exchange(ref queueLock, LockFree);

            string separator = GalriToIOStatus.DecodeString(1334953623, '\u009F', 5);

            for (int i = 0; i < count; i++)
            {
                string hex = SerialDevice.FormatString<string, object>(ComPortUsb.Create(800650630, null, 3), data[i + offset], 'w', 101);
                string character;

                // Bytes below 32 and from 128 to 255 are shown as a fixed placeholder. Bytes 32 to
                // 127 are decoded as one-byte UTF-8 text.
                if (data[i + offset] < 32 || data[i + offset] > 127)
                {
                    character = GalriToStatus.LookupCachedLabel(1664754975, 6, 4L);
                }
                else
                {
                    character = SerialDevice.FormatString<string, object>
                    (
                        ComPortUsb.Create(800650221, null, 3),
                        SharedHelpers.DecodeBytes<Encoding>(encoding, data, i + offset, 1, 902, 925),
                        'Τ',
                        950
                    );
                }

                hexPart = SharedHelpers.ConcatThreeStrings<string, string, string>(hexPart, hex, GalriToIOStatus.DecodeString(1334953613, '[', 7), 934, 1013);
                textPart = CommPortSettings.ConcatStrings<string, string>(textPart, character, 373, 350);

                // Once the text column holds 16 characters, the hex and text columns are queued as
                // one line and both are reset for the next 16 bytes.
                if (CeComLayerException.GetStringLength<string>(textPart, 269, 342) == bytesPerLine)
                {
                    entry = new LabelText();
                    entry.Priority = level;
                    entry.Label = label;
                    entry.Text = SharedHelpers.ConcatThreeStrings<string, string, string>(hexPart, separator, textPart, 371, 288);

                    SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
                    pendingEntries.Add(entry);
                    Interlocked.Exchange(ref queueLock, LockFree);

                    hexPart = GalriToIOStatus.DecodeString(1334952506, 'æ', 2);
                    textPart = GalriToIOStatus.DecodeString(1334952508, '\u0012', 4);
                }
            }

            // If no partial line is left after the loop, nothing more is queued.
            if (CeComLayerException.GetStringLength<string>(hexPart, 907, 976) <= 0)
            {
                return;
            }

            // The separator is extended once for each position from textPart.Length up to 16, so
            // the text column of a short last line lines up with full lines. Example: with 4
            // characters, it is extended 12 times.
            for (int i = textPart.Length; i < bytesPerLine; i++)
            {
                separator += ComPortUsb.Create(800650681, null, 5);
            }

            entry = new LabelText();
            entry.Priority = level;
            entry.Label = label;
            entry.Text = hexPart + separator + textPart;

            SpinWait.SpinUntil(() => Interlocked.CompareExchange(ref queueLock, LockTaken, LockFree) == LockFree);
            pendingEntries.Add(entry);

            Interlocked.Exchange(ref queueLock, LockFree);
        }


        /// <summary>
        /// Writes each binary entry to its own file unless the file already exists.
        /// </summary>
        /// <param name="entries">Collection of entries to write.</param>
        private static void WriteBinaryEntries(BinaryPayload[] entries)
        {
            foreach (BinaryPayload entry in entries)
            {
                // entry.Label serves as the target file path. If that file already exists, the
                // payload is skipped, so the first payload for a path is kept.
                if (!GalriToStatus.FileExists<string>(entry.Label, 407, 'Ǚ'))
                {
                    ComPort.WriteFileBytes<string>(entry.Label, entry.Payload, 'ʍ', 763);
                }
            }
        }


        /// <summary>
        /// Appends text entries to the log file, archiving the file when it is too large.
        /// </summary>
        private static void WriteTextEntries(LabelText[] entries)
        {
            // One timestamp is used for the whole batch, both for the archive name and for a new
            // file header.
            DateTime now = SerialDevice.GetCurrentTime(388, 406);

            if (GalriToStatus.FileExists<string>(LogFilePath, 23, 'Y'))
            {
                FileInfo file = new FileInfo(LogFilePath);

                // Once the file reaches 20 MiB, older files are cleaned up and the current file is
                // moved to a name built from LogDirectory and the batch time.
                if (file.Length >= MaxLogFileSize)
                {
                    // If the cleanup or the move throws, the error is swallowed and the file stays
                    // in place, so this batch is still appended to the oversized file.
                    try
                    {
                    DeleteOldLogFiles();

                    string archivePath = Pp54Printer.FormatText<object, object, string, object>
                    (
                        GalriToStatus.LookupCachedString('¥', typeof(CommResult), 6, 2074026192),
                        LogDirectory,
                        now,
                        ComPortUsb.Create(800650686, null, 8),
                        76,
                        68
                    );

                    File.Move(LogFilePath, archivePath);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // This is true after a successful archive move or on first use, so every new log file
            // starts with a timestamped header line.
            if (!GalriToStatus.FileExists<string>(LogFilePath, 61, 's'))
            {
                using (StreamWriter writer = PP54DualFeeder.CreateTextWriter<string>(LogFilePath, '͘', 816))
                {
                    string header = SerialDevice.FormatString<string, object>
                    (
                        CommPortSettings.ResolveStringEntry(5, 291402929, '\u0008', '\t'),
                        now,
                        'ͩ',
                        891
                    );

                    ComPort.WriteLineTo<TextWriter, string>
                    (
                        writer,
                        CommPortSettings.ConcatStrings<string, string>
                        (
                            header,
                            GalriToIOStatus.DecodeString(1334953610, '\'', 4),
                            324,
                            367
                        ),
                        12,
                        '0'
                    );
                }
            }

            // An append failure is swallowed, and the entries of this batch are lost, since they
            // were already taken out of the queue.
            try
            {
                using (StreamWriter writer = File.AppendText(LogFilePath))
                {
                    foreach (LabelText entry in entries)
                    {
                        // Each entry becomes one line: its timestamp label directly followed by
                        // its text.
                        writer.WriteLine(string.Concat(entry.Label, entry.Text));
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Class constructor.
        /// </summary>
        static LogService()
        {
            pendingEntries = null;
            queueLock = 0;
            workerThread = null;
            // Both events are manual-reset: once Set, they stay signalled for every waiter until
            // Reset is called.
            stopRequested = new EventWaitHandle(false, EventResetMode.ManualReset);
            workerStopped = new EventWaitHandle(false, EventResetMode.ManualReset);
            // Queueing is on by default (state 1). activePriority starts at PriorityNone (0), so
            // until ActivePriority is raised, only level 0 entries are accepted.
            loggingState = 1;
            activePriority = PriorityNone;
            syncRoot = new object();
            workerStarted = false;
            baseFolder = Environment.SpecialFolder.Personal;
        }
    }
}

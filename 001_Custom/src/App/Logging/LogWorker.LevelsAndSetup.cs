using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace App.Logging
{
    internal static partial class LogWorker
    {
        // Levels the CybeNix calls log under: method start/end, call details, errors.
        public static byte Category = 3;
        public static byte DetailCategory = 2;
        public static byte ErrorCategory = 2;

        /// <summary>
        /// The SDK's text log is the communication log: entries go to LogService.WriteLogEntry.
        /// </summary>
        public static void Write(string source, byte level, string text)
        {
            LogService.WriteLogEntry(source, level, text);
        }

        /// <summary>
        /// Description of the calling thread and method, as GetCallerMethodName.
        /// </summary>
        public static string Current()
        {
            return GetCallerMethodName();
        }

        /// <summary>
        /// Sets up the folders and the queue and starts the thread that writes the queued entries.
        /// </summary>
        static void Initialize()
        {
            lock (syncRoot)
            {
                if (initialized)
                    return;
                RootPath = Environment.GetFolderPath(baseFolder) + CustomFolder + ProductFolder;
                LogDirectory = RootPath + LogFolder;
                LogFilePath = LogDirectory + "\\" + StatusLogFileName;
                Directory.CreateDirectory(LogDirectory);
                Directory.CreateDirectory(RootPath + ImagesFolder);
                queue = new List<ConfigBase>();
                workerThread = new Thread(ProcessQueue);
                workerThread.IsBackground = true;
                workerThread.Start();
                initialized = true;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace App.Logging
{
    internal static partial class LogService
    {
        /// <summary>
        /// Sets up the log folder and the pending list and starts the log thread.
        /// </summary>
        private static void StartWorker()
        {
            lock (syncRoot)
            {
                if (workerStarted)
                    return;
                LogDirectory = Environment.GetFolderPath(baseFolder) + CustomFolder + PP54Folder + LogFolder;
                LogFileName = CommLogFileName;
                LogFilePath = LogDirectory + "\\" + LogFileName;
                Directory.CreateDirectory(LogDirectory);
                pendingEntries = new List<ConfigBase>();
                workerThread = new Thread(RunWorker);
                workerThread.IsBackground = true;
                workerThread.Start();
                workerStarted = true;
            }
        }

        /// <summary>
        /// Saves each image to its own file unless the file already exists.
        /// </summary>
        private static void WriteImageEntries(PageImage[] entries)
        {
            foreach (PageImage entry in entries)
            {
                if (!File.Exists(entry.Title))
                {
                    entry.Label.Save(entry.Title, entry.Format);
                }
            }
        }
    }
}

/*
 * An NLog target that keeps the latest log messages in an observable list for the WPF application.
 * Write cleans and shortens each event on the logging thread, then adds a LogEntry on the
 * application dispatcher and trims the oldest ones past LogSize. Events are dropped when there is
 * no dispatcher or HasShutdownStarted is set.
 */
using System;
using System.Collections.ObjectModel;
using RALDATIA.Common.Extensions;
using NLog.Targets;
using Unity.Resolution;

namespace RALDATIA.Agent.NLog
{
    [Target("CustomMemory")]
    public sealed class CustomMemoryTarget : TargetWithLayout
    {
        private static readonly int MaxMessageSize = 300;
        public static bool HasShutdownStarted { get; set; }

        protected override void Write(global::NLog.LogEventInfo logEvent)
        {
            // An event logged with only an exception, or with the bare "{0}" template, takes the
            // exception's message so it is not dropped by the empty check below.
            if ((string.IsNullOrEmpty(logEvent.Message) || logEvent.Message == "{0}") && logEvent.Exception != null)
            {
                logEvent.Message = logEvent.Exception.Message;
            }

            if (string.IsNullOrEmpty(logEvent.Message))
            {
                return;
            }

            // Long messages are cut to 300 characters plus " ...": a 450-character message becomes
            // 304 characters.
            if (logEvent.Message.Length > MaxMessageSize)
            {
                logEvent.Message = logEvent.Message.Substring(0, MaxMessageSize) + " ...";
            }
            if(System.Windows.Application.Current?.Dispatcher != null && !HasShutdownStarted)
            {
                // Every change to LogEntries runs on the dispatcher thread at background priority,
                // so the collection is never modified from the logging thread.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () =>
                {
                    LogEntries.Add(new LogEntry
                    {
                        DateTime = logEvent.TimeStamp,
                        LogLevel = logEvent.Level,
                        Logger = logEvent.LoggerName,
                        Message = logEvent.FormattedMessage
                    });
                    
                    // Removes from index 0, the oldest entry, until the count is back within
                    // LogSize: with LogSize 100, the 101st entry pushes out the first.
                    while (LogEntries.Count > LogSize)
                    {
                        LogEntries.RemoveAt(0);
                    }
                });
            }
        }

        public int LogSize { get; set; } = 100;

        public ObservableCollection<LogEntry> LogEntries { get; } = new ObservableCollection<LogEntry>();
    }

    public class LogEntry
    {
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Computed from DateTime on every read, so it follows any change to DateTime.
        /// </summary>
        public string DateTimeString => DateTime.ToDateTimeMsString();
        public global::NLog.LogLevel LogLevel { get; set; }
        public string Logger { get; set; }
        public string Message { get; set; }
    }
}

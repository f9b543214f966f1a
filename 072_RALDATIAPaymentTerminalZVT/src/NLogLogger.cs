/*
 * Connects the card terminal library's logging to NLog. Each published record's message goes to
 * one NLog logger named after this class, at a level translated by Map. Flushing does nothing.
 */
using CardTerminalLibrary.Core.Log;
using NLog;
using LogLevel = NLog.LogLevel;

namespace RALDATIA.PaymentTerminal.ZVT
{
    internal class NLogLogger : AbstractLogger
    {
        /// <summary>
        /// GetCurrentClassLogger names this logger after the class, so the loggerName argument
        /// reaches only the base class.
        /// </summary>
        readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        public NLogLogger(CardTerminalLibrary.Core.Log.Logger parent, CardTerminalLibrary.Core.Log.LogLevel initLevel, string loggerName) : base(parent, initLevel, loggerName)
        {
        }
        
        protected override void InternalPublish(LogRecord record)
        {
            _logger.Log(Map(record.Level), record.Message);
        }

        protected override void InternalFlush()
        {
        }

        LogLevel Map(CardTerminalLibrary.Core.Log.LogLevel level)
        {
            // Off becomes Fatal, Error becomes Warn and Trace becomes Debug; any other level, such
            // as Info, falls through to Info.
            switch (level)
            {
                case CardTerminalLibrary.Core.Log.LogLevel.Off:
                    return LogLevel.Fatal;
                case CardTerminalLibrary.Core.Log.LogLevel.Error:
                    return LogLevel.Warn;
                case CardTerminalLibrary.Core.Log.LogLevel.Trace:
                    return LogLevel.Debug;
                default:
                    return LogLevel.Info;
            }
        }
    }
}

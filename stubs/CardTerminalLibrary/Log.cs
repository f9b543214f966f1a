// Stand-in for CardTerminalLibrary (ZVT): the library's logging types that 072 plugs NLog into.
namespace CardTerminalLibrary.Core.Log
{
    public enum LogLevel
    {
        Off,
        Error,
        Info,
        Trace,
    }

    public class LogRecord
    {
        public LogRecord(LogLevel level, string message)
        {
            Level = level;
            Message = message;
        }

        public LogLevel Level { get; }

        public string Message { get; }
    }

    public abstract class Logger
    {
        protected Logger(Logger parent, LogLevel initLevel, string loggerName)
        {
            Parent = parent;
            Level = initLevel;
            Name = loggerName;
        }

        public Logger Parent { get; }

        public LogLevel Level { get; }

        public string Name { get; }

        public void Log(LogLevel level, string message)
        {
            if (Level != LogLevel.Off && level <= Level)
            {
                Publish(new LogRecord(level, message));
            }
        }

        protected abstract void Publish(LogRecord record);
    }

    public abstract class AbstractLogger : Logger
    {
        protected AbstractLogger(Logger parent, LogLevel initLevel, string loggerName)
            : base(parent, initLevel, loggerName)
        {
        }

        protected override void Publish(LogRecord record)
        {
            InternalPublish(record);
            InternalFlush();
        }

        protected abstract void InternalPublish(LogRecord record);

        protected abstract void InternalFlush();
    }

    public class LogManager
    {
        public LogManager(bool enabled, Logger rootLogger)
        {
            Enabled = enabled;
            RootLogger = rootLogger;
        }

        public static LogManager Global { get; set; }

        public bool Enabled { get; }

        public Logger RootLogger { get; }

        internal static void Write(LogLevel level, string message)
        {
            var global = Global;
            if (global != null && global.Enabled)
            {
                global.RootLogger?.Log(level, message);
            }
        }
    }
}

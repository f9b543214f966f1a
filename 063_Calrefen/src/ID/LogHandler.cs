namespace Calrefen.ID
{
    /// <summary>
    /// Delegate for the Logging Functions
    /// </summary>
    public delegate void LogHandler(LogLevel level, string message);

    /// <summary>
    /// Logging Levels to filter the Messages
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Turns Logger Off, no log Messages
        /// </summary>
        Off = 0,

        /// <summary>
        /// Only Error Messages are logged
        /// </summary>
        Error = 1,

        /// <summary>
        /// Messages about warnings are logged
        /// </summary>
        Warn = 2,

        /// <summary>
        /// Informational messages are logged
        /// </summary>
        Info = 3,

        /// <summary>
        /// Debug Logging Level
        /// </summary>
        Debug = 4,

        /// <summary>
        /// All log messages are given to the delegate
        /// </summary>
        Trace = 5,

        None = Off,
    }
}

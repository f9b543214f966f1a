namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum LogType
    {
        /// <summary>
        /// Starts at 1, so a default value of 0 is not a defined log type.
        /// </summary>
        Events=1,
        Errors = 2,
        Warning = 3,
        Info = 4,
        Debug = 5,
        Trace = 6,

        // Names the agent's NLog target uses for the same types.
        FATAL_ERROR = Errors,
        ERROR = Errors,
        INFO = Info,
        DEBUG = Debug,
        TRACE = Trace,
        DEVICE_LOG_EVENT = Events
    }
}

using System.IO;
using System.Security;

namespace Custom.PP54SM.CommunicationPorts
{
    partial class ComPort
    {
        /// <summary>
        /// Status conditions of a link, read and written through App.Logging.StatusFlags.
        /// </summary>
        public sealed class StatusFlags
        {
            public bool Aborted { get; set; }
            public bool Buffered { get; set; }
            public bool Busy { get; set; }
            public bool Cancelled { get; set; }
            public bool Closed { get; set; }
            public bool Dirty { get; set; }
            public bool Flushed { get; set; }
            public bool Idle { get; set; }
            public bool Locked { get; set; }
            public bool Opened { get; set; }
            public bool Paused { get; set; }
            public bool Pending { get; set; }
            public bool Queued { get; set; }
            public bool Ready { get; set; }
            public bool Received { get; set; }
            public bool Reset { get; set; }
            public bool Retry { get; set; }
            public bool Sent { get; set; }
            public bool Synced { get; set; }
            public bool TimedOut { get; set; }
            public bool Verified { get; set; }
        }

        [SecuritySafeCritical]
        internal static void WriteLineTo<T0, T1>(T0 s, T1 @as, int by, char @do) where T0 : TextWriter where T1 : class
        {
            s.WriteLine((string)(object)@as);
        }

        [SecuritySafeCritical]
        internal static void WriteFileBytes<T0>(T0 s, byte[] @as, char by, int @do) where T0 : class
        {
            File.WriteAllBytes((string)(object)s, @as);
        }
    }
}

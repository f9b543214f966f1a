using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace Custom.PP54SM.CommunicationPorts
{
    /// <summary>
    /// USB printer link. The SDK reaches USB printers through the Windows device setup API, which
    /// is not in the tree: no USB printer is found and OpenUsb keeps the base answer (-1).
    /// </summary>
    internal sealed class ComPortUsb : ComPort
    {
        // Win32 declarations the SDK's hidden-string lookups take as a key; they hold nothing.
        internal enum WaitForSO { }
        internal enum DiGetClassFlags { }
        internal struct OVERLAPPED { }

        public ComPortUsb()
        {
            CommPortType = COMMPORTTYPE.USB;
        }

        public static List<string> EnumUsbDevices()
        {
            return new List<string>();
        }

        /// <summary>
        /// The SDK's hidden-string lookup. Its table is not in the tree: it decodes nothing and
        /// gives an empty string.
        /// </summary>
        [SecuritySafeCritical]
        internal static string Create(int s, object @as, int by)
        {
            return string.Empty;
        }

        [SecuritySafeCritical]
        internal static DateTime GetLastWriteTime<T0>(T0 s, int @as, int by) where T0 : FileSystemInfo
        {
            return s.LastWriteTime;
        }

        [SecuritySafeCritical]
        internal static DateTime AddDays(ref DateTime s, double @as, int by, char @do)
        {
            return s.AddDays(@as);
        }
    }
}

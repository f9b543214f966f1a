// Stand-in for the WindowsAPICodePack package (not served here): power notifications of the system.
// Plain stand-in: the monitor reads as on and never changes.
using System;

namespace Microsoft.WindowsAPICodePack.ApplicationServices
{
    public static class PowerManager
    {
        public static bool IsMonitorOn => true;

        public static event EventHandler IsMonitorOnChanged
        {
            add { }
            remove { }
        }
    }
}

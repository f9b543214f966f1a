using System;
using System.Diagnostics;
using System.Linq;
using RALDATIA.WINAPI;

namespace RALDATIA.Player
{
    /// <summary>
    /// Which foreground windows the player tolerates: its own window, any window of its own process
    /// (popups, embedded browsers, the taskbar) and windows of the listed external applications.
    /// </summary>
    public static class ForegroundRestrictions
    {
        public static bool IsAllow(IntPtr foregroundWindow, IntPtr playerWindow, Process[] allowedProcesses)
        {
            if (foregroundWindow == IntPtr.Zero || foregroundWindow == playerWindow)
            {
                return true;
            }

            User32.GetWindowThreadProcessId(foregroundWindow, out var processId);
            return processId == Environment.ProcessId
                   || allowedProcesses.Any(x => x != null && x.Id == processId);
        }
    }
}

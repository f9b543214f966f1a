using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NAudio.CoreAudioApi;
using RALDATIA.WINAPI;
using NLog;

namespace RALDATIA.Player.Helpers
{
    /// <summary>
    /// Sets the volume of other processes' audio sessions on the default output device (Chromium
    /// and PowerPoint play sound out of this process).
    /// </summary>
    public static class AudioHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A session may appear only after playback starts, so the search is repeated up to
        /// attempts times, delayMs apart, off the calling thread.
        /// </summary>
        public static void SetProcessVolume(string processName, double volume, int attempts, int delayMs)
        {
            Task.Run(async () =>
            {
                for (var i = 0; i < attempts; i++)
                {
                    var ids = Process.GetProcessesByName(processName).Select(x => x.Id).ToArray();
                    if (SetSessionsVolume(ids, volume))
                    {
                        return;
                    }

                    await Task.Delay(delayMs);
                }
            });
        }

        public static void SetProcessVolume(IntPtr windowHandle, double volume)
        {
            User32.GetWindowThreadProcessId(windowHandle, out var processId);
            SetSessionsVolume(new[] { (int)processId }, volume);
        }

        private static bool SetSessionsVolume(int[] processIds, double volume)
        {
            var found = false;
            try
            {
                using var enumerator = new MMDeviceEnumerator();
                var device = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                var sessions = device.AudioSessionManager.Sessions;
                for (var i = 0; i < sessions.Count; i++)
                {
                    var session = sessions[i];
                    if (processIds.Contains((int)session.GetProcessID))
                    {
                        session.SimpleAudioVolume.Volume = (float)volume;
                        found = true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Set process volume error: " + e.Message);
                return true;
            }

            return found;
        }
    }
}

/*
 * Keeps Windows session lock state from SystemEvents.SessionSwitch. Initialize must run first, and
 * the state starts as unlocked.
 */
using RALDATIA.Agent.Services.Interfaces;
using Microsoft.Win32;

namespace RALDATIA.Agent.Services
{
    public class WindowsLockService : IWindowsLockService
    {
        private bool _isLocked;

        public void Initialize()
        {
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
        }        

        public bool IsWindowsLocked()
        {
            return _isLocked;
        }

        #region Private methods

        /// <summary>
        /// Only lock and unlock change the flag; other switch reasons, such as logon or remote
        /// connect, leave it as it was.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock)
            {
                _isLocked = true;
            }
            else if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                _isLocked = false;
            }
        }

        #endregion
    }
}

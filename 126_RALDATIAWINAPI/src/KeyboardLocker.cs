using System;

namespace RALDATIA.WINAPI
{
    /// <summary>
    /// Keyboard lock of the kiosk: while a low-level keyboard hook is in place, system keys do not
    /// reach Windows. Unlock gives the keyboard back (the agent's error handler calls it first, so an
    /// error dialog can always be used).
    /// </summary>
    public sealed class KeyboardLocker
    {
        public static KeyboardLocker Instance { get; } = new KeyboardLocker();

        private IntPtr _hookHandle = IntPtr.Zero;

        private KeyboardLocker()
        {
        }

        public void Unlock()
        {
            if (_hookHandle != IntPtr.Zero)
            {
                User32.UnhookWindowsHookEx(_hookHandle);
                _hookHandle = IntPtr.Zero;
            }
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace RALDATIA.WINAPI
{
    /// <summary>
    /// user32.dll calls. Partial: each group of calls may live in its own file.
    /// </summary>
    public static partial class User32
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern int GetWindowLong(IntPtr hWnd, WindowLong nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hWnd, WindowLong nIndex, int dwNewLong);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags uFlags);
    }

    /// <summary>
    /// Offsets for GetWindowLong/SetWindowLong.
    /// </summary>
    public enum WindowLong
    {
        EXSTYLE = -20,
        GWL_EXSTYLE = EXSTYLE,
    }

    [Flags]
    public enum WindowStylesEx : uint
    {
        WS_EX_NOACTIVATE = 0x08000000,
    }

    [Flags]
    public enum SetWindowPosFlags : uint
    {
        SWP_NOSIZE = 0x0001,
        SWP_NOMOVE = 0x0002,
    }
}

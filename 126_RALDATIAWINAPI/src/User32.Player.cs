using System;
using System.Runtime.InteropServices;

namespace RALDATIA.WINAPI
{
    /// <summary>
    /// Window style bits (GWL_STYLE / GWL_EXSTYLE values) the player sets.
    /// </summary>
    public enum WindowStyles : uint
    {
        WS_EX_NOACTIVATE = 0x08000000
    }

    public enum GetWindowLongPtrOffsets
    {
        GWL_EXSTYLE = -20,
        GWL_STYLE = -16
    }

    [Flags]
    public enum LayeredWindowAttribute : uint
    {
        LWA_COLORKEY = 0x1,
        LWA_ALPHA = 0x2
    }

    public enum GetAncestorFlags : uint
    {
        GetParent = 1,
        GetRoot = 2,
        GetRootOwner = 3
    }

    public enum WindowMessages : uint
    {
        Close = 0x0010
    }

    /// <summary>
    /// Window functions the content player uses to embed, move and focus native windows.
    /// </summary>
    public static partial class User32
    {
        [Flags]
        public enum MouseFlags : uint
        {
            MOVE = 0x0001,
            LEFTDOWN = 0x0002,
            LEFTUP = 0x0004,
            ABSOLUTE = 0x8000
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern IntPtr GetAncestor(IntPtr hwnd, GetAncestorFlags flags);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll")]
        public static extern bool DestroyWindow(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle, int x, int y,
            int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll")]
        public static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, LayeredWindowAttribute dwFlags);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, WindowMessages msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern int GetMessageTime();

        [DllImport("user32.dll")]
        public static extern uint GetDoubleClickTime();

        [DllImport("user32.dll")]
        public static extern UIntPtr GetMessageExtraInfo();

        [DllImport("user32.dll")]
        public static extern void mouse_event(MouseFlags dwFlags, int dx, int dy, uint dwData, UIntPtr dwExtraInfo);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, WindowLong nIndex);

        public static int SetWindowLong(IntPtr hWnd, WindowLong nIndex, IntPtr dwNewLong)
        {
            return SetWindowLong(hWnd, nIndex, (int)dwNewLong);
        }
    }

    /// <summary>
    /// Hides and shows the Windows taskbar (the Shell_TrayWnd window).
    /// </summary>
    public static class TaskbarManager
    {
        public static void HideTaskbar()
        {
            User32.ShowWindow(User32.FindWindow("Shell_TrayWnd", null), ShowWindowFlags.SW_HIDE);
        }

        public static void ShowTaskbar()
        {
            User32.ShowWindow(User32.FindWindow("Shell_TrayWnd", null), ShowWindowFlags.SW_SHOW);
        }
    }

    public static class WindowsHelper
    {
        /// <summary>
        /// Brings a window of another process to the foreground (restored if minimised).
        /// </summary>
        public static void ForceWindowIntoForeground(IntPtr hWnd)
        {
            User32.ShowWindow(hWnd, ShowWindowFlags.SW_SHOW);
            User32.SetForegroundWindow(hWnd);
        }
    }
}

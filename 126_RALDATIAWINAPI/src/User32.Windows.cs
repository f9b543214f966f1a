using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace RALDATIA.WINAPI
{
    /// <summary>
    /// Top-level window calls used to find, show and bring forward the windows of other programs.
    /// </summary>
    public static partial class User32
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(IntPtr hWnd, ShowWindowFlags nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        public static string GetWindowText(IntPtr hWnd)
        {
            var text = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        public static string GetClassName(IntPtr hWnd)
        {
            var text = new StringBuilder(256);
            GetClassName(hWnd, text, text.Capacity);
            return text.ToString();
        }

        /// <summary>
        /// The show state of the window (minimized, maximized, normal).
        /// </summary>
        public static ShowWindowFlags GetWindowPlacement(IntPtr hWnd)
        {
            var placement = new WINDOWPLACEMENT { length = Marshal.SizeOf<WINDOWPLACEMENT>() };
            GetWindowPlacement(hWnd, ref placement);
            return (ShowWindowFlags)placement.showCmd;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct WINDOWPLACEMENT
        {
            public int length;
            public int flags;
            public int showCmd;
            public int ptMinPositionX, ptMinPositionY;
            public int ptMaxPositionX, ptMaxPositionY;
            public int rcLeft, rcTop, rcRight, rcBottom;
        }
    }

    public enum ShowWindowFlags
    {
        SW_RESTORE = 9,
        SW_SHOWMINIMIZED = 2,
        SW_MINIMIZE = 6,
        SW_HIDE = 0,
        HIDE = SW_HIDE,
        SW_SHOW = 5,
        SHOW = SW_SHOW,
    }

    /// <summary>
    /// A window found by WindowHandleInfo.
    /// </summary>
    public class WindowInfo
    {
        public IntPtr Hwnd { get; set; }
        public string Caption { get; set; }
        public string Class { get; set; }
    }

    /// <summary>
    /// Lists the windows under a parent window (the desktop for top-level windows) that belong to a process.
    /// </summary>
    public class WindowHandleInfo
    {
        private readonly IntPtr _parent;

        public WindowHandleInfo(IntPtr parent)
        {
            _parent = parent;
        }

        public List<WindowInfo> FindChildren(uint processId)
        {
            var windows = new List<WindowInfo>();

            User32.EnumChildWindows(_parent, (hWnd, _) =>
            {
                User32.GetWindowThreadProcessId(hWnd, out var windowProcessId);

                if (windowProcessId == processId)
                {
                    windows.Add(new WindowInfo { Hwnd = hWnd, Caption = User32.GetWindowText(hWnd), Class = User32.GetClassName(hWnd) });
                }

                return true;
            }, IntPtr.Zero);

            return windows;
        }
    }
}

using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// Subclasses Chromium's render widget window and hands every message to an action before the
    /// window handles it (the browser keeps its input to itself otherwise).
    /// </summary>
    internal class ChromeWidgetMessageInterceptor : NativeWindow
    {
        private readonly Action<Message> _forwardAction;

        public ChromeWidgetMessageInterceptor(Control browser, IntPtr chromeWidgetHostHandle, Action<Message> forwardAction)
        {
            AssignHandle(chromeWidgetHostHandle);
            browser.HandleDestroyed += (_, _) => ReleaseHandle();
            _forwardAction = forwardAction;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            _forwardAction?.Invoke(m);
        }
    }

    /// <summary>
    /// Finds the Chromium render widget window among the browser control's child windows.
    /// </summary>
    internal static class ChromeWidgetHandleFinder
    {
        private const string ChromeWidgetClassName = "Chrome_RenderWidgetHostHWND";

        private delegate bool EnumWindowProc(IntPtr hwnd, IntPtr lParam);

        public static bool TryFindHandle(IntPtr browserHandle, out IntPtr chromeWidgetHandle)
        {
            var found = IntPtr.Zero;
            EnumChildWindows(browserHandle, (hwnd, _) =>
            {
                var className = new StringBuilder(256);
                GetClassName(hwnd, className, className.Capacity);
                if (className.ToString() != ChromeWidgetClassName)
                {
                    return true;
                }

                found = hwnd;
                return false;
            }, IntPtr.Zero);

            chromeWidgetHandle = found;
            return found != IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr window, EnumWindowProc callback, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
    }
}

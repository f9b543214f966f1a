// Stand-in for CefSharp (not served here): browser, host, frame and DOM interfaces. Plain stand-in.
using System;

namespace CefSharp
{
    public interface IWebBrowser : IDisposable
    {
        bool IsDisposed { get; }
        bool IsBrowserInitialized { get; }
        string Address { get; }
        void Load(string url);
        IBrowser GetBrowser();
    }

    public interface IBrowser : IDisposable
    {
        bool IsDisposed { get; }
        IFrame MainFrame { get; }
        IBrowserHost GetHost();
    }

    public interface IBrowserHost : IDisposable
    {
        bool IsDisposed { get; }
        void SetFocus(bool focus);
        IntPtr GetWindowHandle();
        void SetZoomLevel(double zoomLevel);
        void ShowDevTools(IWindowInfo windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0);
    }

    public interface IFrame : IDisposable
    {
        bool IsMain { get; }
        string Url { get; }
        void LoadUrl(string url);
    }

    public interface IDomNode
    {
        string TagName { get; }
        string this[string attributeName] { get; }
    }

    public interface IWindowInfo
    {
        void SetAsChild(IntPtr parentHandle);
    }

    public class WindowInfo : IWindowInfo
    {
        public IntPtr ParentWindowHandle { get; private set; }

        public void SetAsChild(IntPtr parentHandle)
        {
            ParentWindowHandle = parentHandle;
        }
    }

    public interface IPopupFeatures
    {
    }

    public interface IBrowserSettings
    {
    }

    public class JavascriptException
    {
        public string Message { get; set; }
    }

    public enum WindowOpenDisposition
    {
        Unknown = 0,
        CurrentTab,
        SingletonTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow
    }

    public enum CefFocusSource
    {
        FocusSourceNavigation = 0,
        FocusSourceSystem
    }

    public enum CefTerminationStatus
    {
        AbnormalTermination = 0,
        ProcessWasKilled,
        ProcessCrashed,
        OutOfMemory
    }

    public enum CefErrorCode
    {
        None = 0,
        Failed = -2
    }

    public enum KeyType
    {
        RawKeyDown = 0,
        KeyDown,
        KeyUp,
        Char
    }

    [Flags]
    public enum CefEventFlags : uint
    {
        None = 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3
    }

    public class AddressChangedEventArgs : EventArgs
    {
        public AddressChangedEventArgs(IBrowser browser, string address)
        {
            Browser = browser;
            Address = address;
        }

        public IBrowser Browser { get; }
        public string Address { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            Url = frame?.Url;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title)
        {
            Title = title;
        }

        public string Title { get; }
    }

    public class StatusMessageEventArgs : EventArgs
    {
        public StatusMessageEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public ConsoleMessageEventArgs(LogSeverity level, string message, string source, int line)
        {
            Level = level;
            Message = message;
            Source = source;
            Line = line;
        }

        public LogSeverity Level { get; }
        public string Message { get; }
        public string Source { get; }
        public int Line { get; }
    }
}

using System;
using System.Diagnostics;
using RALDATIA.Common;

namespace RALDATIA.Agent.Services.Models
{
    /// <summary>
    /// One taskbar entry: a started process (Hwnd empty) or one window of a root application.
    /// </summary>
    public class ExternalApplication : ObservableObject
    {
        private string _caption;
        private bool _visible;

        public ExternalApplication(Process process, ExternalApplication? root, bool rootProcess, ExternalApplicationOptions options)
        {
            Process = process;
            Root = root;
            RootProcess = rootProcess;
            Options = options ?? new ExternalApplicationOptions();
        }

        public ExternalApplication(ExternalApplication root, IntPtr hwnd, string caption, string windowClass)
            : this(root.Process, root, false, root.Options)
        {
            Hwnd = hwnd;
            _caption = caption;
            WindowClass = windowClass;
        }

        public Process Process { get; private set; }
        public ExternalApplication? Root { get; }
        public bool RootProcess { get; }
        public ExternalApplicationOptions Options { get; }
        public IntPtr Hwnd { get; }
        public string WindowClass { get; }
        public bool MainWindowHandleNotFoundReported { get; set; }

        public string Caption
        {
            get => _caption;
            set => SetProperty(ref _caption, value);
        }

        public bool Visible
        {
            get => _visible;
            set => SetProperty(ref _visible, value);
        }

        public void UpdateProcess(Process process)
        {
            Process = process;
        }
    }
}

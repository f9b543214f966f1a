using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace RALDATIA.WINAPI
{
    /// <summary>
    /// Where the remote video window position of MicroSIP is measured from.
    /// </summary>
    public enum RelativeWindow
    {
        Screen,
        Parent
    }

    /// <summary>
    /// Starts the MicroSIP softphone and hands calls to it through its command line.
    /// </summary>
    public class MicroSipManager
    {
        private readonly string _appPath;

        public MicroSipManager(string appPath)
        {
            _appPath = appPath;
        }

        /// <summary>
        /// Starts MicroSIP minimized unless it already runs.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                if (!File.Exists(_appPath))
                    return false;

                if (Process.GetProcessesByName("MicroSIP").Length == 0)
                    Start("/minimized");

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// MicroSIP has no video switch on its command line: the number is called and the account's
        /// video setting opens the video.
        /// </summary>
        public void VideoCall(string number)
        {
            Start(number);
        }

        private void Start(string args)
        {
            Process.Start(new ProcessStartInfo(_appPath)
            {
                Arguments = args,
                UseShellExecute = true,
                WorkingDirectory = Path.GetDirectoryName(_appPath)
            });
        }
    }

    /// <summary>
    /// Keeps the video windows of MicroSIP where the kiosk wants them while a call runs: the remote
    /// video at the given rectangle, the local preview hidden if asked, all hidden on request.
    /// </summary>
    public class MicroSIPWindowManager
    {
        private const int ControlIntervalMs = 300;

        private Timer _timer;
        private bool _watchForWindow;
        private bool _localVideoVisible = true;
        private bool _videoHidden;
        private RelativeWindow _relativeWindow = RelativeWindow.Screen;
        private int _x, _y, _width, _height;

        public void StartControlWindowsVisibility()
        {
            _timer ??= new Timer(_ => ControlWindows(), null, 0, ControlIntervalMs);
        }

        public void StopControlWindowsVisibility()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public void StopWatchForWindow()
        {
            _watchForWindow = false;
        }

        public void SetLocalVideoWindowVisibility(bool visible)
        {
            _localVideoVisible = visible;
        }

        public void SetRelativeWindow(RelativeWindow relativeWindow)
        {
            _relativeWindow = relativeWindow;
        }

        public void SetRemoteWindowPos(int x, int y, int width, int height)
        {
            (_x, _y, _width, _height) = (x, y, width, height);
            _watchForWindow = true;
        }

        public void HideVideoWindow()
        {
            _videoHidden = true;
            ControlWindows();
        }

        public void ShowVideoWindow()
        {
            _videoHidden = false;
            ControlWindows();
        }

        private void ControlWindows()
        {
            try
            {
                var process = Process.GetProcessesByName("MicroSIP").FirstOrDefault();
                if (process == null)
                    return;

                var windows = new WindowHandleInfo(User32.GetDesktopWindow()).FindChildren((uint)process.Id);
                foreach (var window in windows.Where(w => w.Caption != null && w.Caption.Contains("Video", StringComparison.OrdinalIgnoreCase)))
                {
                    var local = window.Caption.Contains("Preview", StringComparison.OrdinalIgnoreCase);
                    if (_videoHidden || (local && !_localVideoVisible))
                    {
                        User32.ShowWindow(window.Hwnd, ShowWindowFlags.SW_HIDE);
                        continue;
                    }

                    User32.ShowWindow(window.Hwnd, ShowWindowFlags.SW_SHOW);
                    if (!local && _watchForWindow)
                    {
                        // MoveWindow measures a child window from its parent's client area and a
                        // top-level one from the screen; Parent asks for the window MicroSIP embeds it in.
                        var parent = User32.GetParent(window.Hwnd);
                        if (_relativeWindow == RelativeWindow.Parent || parent == IntPtr.Zero)
                            User32.MoveWindow(window.Hwnd, _x, _y, _width, _height, true);
                    }
                }
            }
            catch (Exception)
            {
                // Windows only: elsewhere there is no MicroSIP window to control.
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Player.ContentPlayer;
using RALDATIA.UI.Common;
using CefSharp;
using NLog;

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// View model of a ChromiumWebControl. Urls loaded before the browser is initialised are kept and
    /// loaded once it is; popups open in PopupWindows that share one PopupsCounter.
    /// </summary>
    public class ChromiumViewModel : ObservableObject, IDisposable
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly Action<string> _onTitleChanged;
        private readonly PopupsCounter _popupsCounter;
        private readonly List<PopupViewModel> _popups = new List<PopupViewModel>();
        private FWChromiumWebBrowser _browser;
        private bool _browserInitialized;
        private string _url;

        public ChromiumViewModel(ChromiumViewModelOptions options, string url, Action<string> onTitleChanged = null,
            PopupsCounter popupsCounter = null, IVirtualKeyboardService _virtualKeyboardService = null)
        {
            BrowserOptions = options;
            _url = url;
            _onTitleChanged = onTitleChanged;
            _popupsCounter = popupsCounter ?? new PopupsCounter();
            VirtualKeyboardService = _virtualKeyboardService;
            RefreshCommand = new DelegateCommand(() => _browser?.Reload());
        }

        /// <summary>Raised on the UI thread when the main frame finished loading.</summary>
        public event EventHandler PageLoaded;

        public ChromiumViewModelOptions BrowserOptions { get; }

        public IVirtualKeyboardService VirtualKeyboardService { get; }

        public ICommand RefreshCommand { get; }

        /// <summary>The control that hosts the browser; null until the browser is created.</summary>
        public FrameworkElement RootControl { get; private set; }

        /// <summary>Current url; setting it loads the url.</summary>
        public string Url
        {
            get => _url;
            set => LoadUrl(value);
        }

        public void LoadUrl(string url, bool force = false)
        {
            _logger.Trace($"Load url '{url}'");
            SetProperty(ref _url, url, nameof(Url));
            if (_browserInitialized && (force || _browser.Address != url))
            {
                _browser.Load(url);
            }
        }

        public void Stop()
        {
            _browser?.Stop();
        }

        public void SetBrowser(FWChromiumWebBrowser browser, FrameworkElement hostControl)
        {
            _browser = browser;
            RootControl = hostControl;
            _browser.FrameLoadEnd += OnFrameLoadEnd;
        }

        public void SetBrowserInitialized()
        {
            _browserInitialized = true;
            if (BrowserOptions.ZoomLevel != 0)
            {
                _browser.GetBrowserHost()?.SetZoomLevel(BrowserOptions.ZoomLevel);
            }

            LoadUrl(_url);
        }

        public void ResetInitialization()
        {
            _browserInitialized = false;
            if (_browser != null)
            {
                _browser.FrameLoadEnd -= OnFrameLoadEnd;
                _browser = null;
            }
        }

        public void OnTitleChanged(string title)
        {
            _onTitleChanged?.Invoke(title);
        }

        /// <summary>Opens a popup window over the browser's area, owned by the player window.</summary>
        public void OpenPopup(string url)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var popup = new PopupViewModel(BrowserOptions, url, _popupsCounter, VirtualKeyboardService);
                if (RootControl != null && RootControl.IsLoaded)
                {
                    var origin = RootControl.PointToScreen(new Point(0, 0));
                    popup.Left = origin.X;
                    popup.Top = origin.Y;
                    popup.Width = RootControl.ActualWidth;
                    popup.Height = RootControl.ActualHeight;
                }

                _popups.Add(popup);
                _popupsCounter.PopupOpened();
                var window = new PopupWindow { WindowOwner = BasePlayer.MainPlayerWindow };
                window.ViewModel = popup;
                window.Show();
            });
        }

        public void PopupClosed(PopupViewModel popup)
        {
            if (_popups.Remove(popup))
            {
                _popupsCounter.PopupClosed();
            }
        }

        public void Dispose()
        {
            foreach (var popup in _popups.ToArray())
            {
                popup.Close();
            }

            ResetInitialization();
        }

        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.Frame?.IsMain == true)
            {
                Application.Current?.Dispatcher.BeginInvoke(new Action(() => PageLoaded?.Invoke(this, EventArgs.Empty)));
            }
        }
    }
}

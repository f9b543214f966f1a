/*
 * Drives one embedded Chromium browser window that sits over a host control in an owner window.
 * Assigning a window as its `EmbeddedBrowserWindow` (done by the window's `ViewModel` setter)
 * starts loading `Url`. `Initialize` then passes the owner and the host-control getter to the
 * window and waits for `Loaded`. On load, if the options carry an automation auth item, an
 * auto-login runs on a background task using the owner and browser window handles, under a token
 * that `Close` cancels. `Move` and `Close` run their window work through the UI dispatcher, and
 * `TopMost` follows `PlayerTopMostRequest` messages until `Close` unsubscribes.
 */
using RALDATIA.Agent.Services.Automation;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Messages;
using RALDATIA.Player.WebBrowser;
using RALDATIA.UI.Common;
using NLog;
using PubSub;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace RALDATIA.Player.EmbeddedBrowser
{
    /// <summary>
    /// Top and Left are offsets relative to the host control. The window adds the control's screen
    /// position to them when it places itself. Width and Height are written straight onto the
    /// window.
    /// </summary>
    public class EmbeddedBrowserViewModel : ObservableObject, IEmbeddedBrowser
    {
        /// <summary>
        /// Filled lazily from `_hostControlGetter` on the first read of `HostControl` that returns
        /// non-null.
        /// </summary>
        private FrameworkElement _hostControl;
        private Func<FrameworkElement> _hostControlGetter;
        private IWindow _embeddedBrowserWindow;
        private double _height;
        private double _width;
        private double _top;
        private double _left;
        private bool _topMost;
        /// <summary>
        /// Created only when an automation login starts, so it stays null for browsers without an
        /// auth item. `Close` cancels and disposes it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private readonly ISubscriber _subscriber;
        private readonly IAutomateAuthService _automateAuthService;

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();


        public EmbeddedBrowserViewModel(ChromiumViewModelOptions options, string url, IVirtualKeyboardService virtualKeyboardService, 
                                        ISubscriber subscriber, IAutomateAuthService automateAuthService, Guid id)
        {
            Url = url;
            ChromiumViewModel = new ChromiumViewModel(options, url, null, null, virtualKeyboardService);
            _subscriber = subscriber;
            _automateAuthService = automateAuthService;
            Id = id;

            // The subscription is keyed by this instance, which lets `Close` remove it with
            // `Unsubscribe<PlayerTopMostRequest>(this)`.
            _subscriber.Subscribe<PlayerTopMostRequest>(this, OnPlayerTopMostRequest);

            _logger.Trace($"Browser '{id}' created, url: {url}");
        }

        public Guid Id { get; }

        public ChromiumViewModel ChromiumViewModel { get; set; }

        /// <summary>
        /// The getter is retried on every read while it returns null, so a host control that
        /// appears later is still picked up.
        /// </summary>
        private FrameworkElement HostControl
        {
            get
            {
                if (_hostControl == null && _hostControlGetter != null)
                    _hostControl = _hostControlGetter.Invoke();

                return _hostControl;
            }
        }

        /// <summary>
        /// The setter has a side effect: every assignment calls `LoadUrl`, so setting the window is
        /// what starts navigation to `Url`.
        /// </summary>
        public IWindow EmbeddedBrowserWindow
        {
            get => _embeddedBrowserWindow;
            set
            {
                _embeddedBrowserWindow = value;
                LoadUrl();
            }
        }

        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }

        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }

        /// <summary>
        /// Oversized values are only traced, not clamped. For example, 1200 with a host
        /// `ActualWidth` of 800 logs a trace and still sets 1200. With no host control the limit is
        /// `double.MaxValue`, so nothing is traced. The window must already be set, because the
        /// value is written to it through a cast to `Window`.
        /// </summary>
        public double Width
        {
            get => _width;
            set
            {
                if (HostControl == null)
                    _logger.Warn("HostControl is null");

                var maxWidth = HostControl?.ActualWidth ?? double.MaxValue;
                if (value > maxWidth)
                    _logger.Trace($"Desired Width {value:F0} is grater than a View Width {maxWidth:F0}");

                SetProperty(ref _width, value);
                ((Window)EmbeddedBrowserWindow).Width = value;
            }
        }

        /// <summary>
        /// Same rules as `Width`: an oversized value is logged but kept, and
        /// `EmbeddedBrowserWindow` must already be assigned.
        /// </summary>
        public double Height
        {
            get => _height;
            set
            {
                if (HostControl == null)
                    _logger.Warn("HostControl is null");

                var maxHeight = HostControl?.ActualHeight ?? double.MaxValue;
                if (value > maxHeight)
                    _logger.Trace($"Desired Height {value:F0} is grater than a View Height {maxHeight:F0}");

                SetProperty(ref _height, value);
                ((Window)EmbeddedBrowserWindow).Height = value;
            }
        }

        public bool TopMost
        {
            get => _topMost;
            set => SetProperty(ref _topMost, value);
        }

        public string Url { get; set; }

        /// <summary>
        /// Needs `EmbeddedBrowserWindow` to be set first, since it is cast to the concrete window
        /// type. `Loaded` is hooked here, before the host calls `Show`, so the first load is
        /// caught.
        /// </summary>
        public void Initialize(IWindow window, Func<FrameworkElement> hostControl)
        {
            _hostControlGetter = hostControl;

            ((EmbeddedBrowserWindow)EmbeddedBrowserWindow).Initialize(window, hostControl);
            EmbeddedBrowserWindow.Loaded += OnEmbeddedBrowserWindowLoaded;
        }

        /// <summary>
        /// One-shot handler: it detaches itself, so the login starts at most once per view model.
        /// By `Loaded` both windows have native handles to pass on.
        /// </summary>
        private void OnEmbeddedBrowserWindowLoaded(object sender, RoutedEventArgs e)
        {
            ((IWindow)sender).Loaded -= OnEmbeddedBrowserWindowLoaded;

            if (ChromiumViewModel.BrowserOptions.AutomationAuthItem != null)
            {
                _cancellationTokenSource = new CancellationTokenSource();

                IntPtr parentHandle = new WindowInteropHelper((Window)EmbeddedBrowserWindow.WindowOwner).Handle;
                IntPtr childHandle = new WindowInteropHelper((Window)EmbeddedBrowserWindow).Handle;
                _logger.Debug($"Screenflow window Handle:'{parentHandle}', browser window Handle: '{childHandle}'.");

                // Both handles are passed as `int`. The token lets `Close` stop a login that is
                // still running.
                TryAutoLogin(ChromiumViewModel.BrowserOptions.AutomationAuthItem, (int)parentHandle, (int)childHandle, _cancellationTokenSource.Token);
            }
        }

        private void LoadUrl()
        {
            ChromiumViewModel.LoadUrl(Url);
        }

        /// <summary>
        /// All four values are set on the UI thread. Setting `Top` and `Left` raises
        /// `PropertyChanged`, which makes the window reposition itself. `Width` and `Height` resize
        /// the window directly.
        /// </summary>
        public void Move(MoveBrowserDto data)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                Top = data.Top;
                Left = data.Left;
                Width = data.Width;
                Height = data.Height;
            });
        }

        /// <summary>
        /// The window is torn down synchronously on the dispatcher. Removing the `Loaded` handler
        /// means a window closed before loading never starts an auto-login. `Shutdown` detaches the
        /// window's own handlers before it is closed.
        /// </summary>
        public void Close()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                EmbeddedBrowserWindow.Loaded -= OnEmbeddedBrowserWindowLoaded;

                ((EmbeddedBrowserWindow)EmbeddedBrowserWindow)?.Shutdown();
                EmbeddedBrowserWindow.Close();
            });

            _subscriber.Unsubscribe<PlayerTopMostRequest>(this);
            // The token is cancelled before it is disposed so a running `TryAutoLogin` observes
            // it. Nulling the field makes a second `Close` skip this step.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;

            _logger.Trace($"Browser '{Id}' closed");
        }

        /// <summary>
        /// Only the Chromium view model navigates; `Url` keeps the first address, so later log
        /// lines still show the originally requested URL.
        /// </summary>
        public void Redirect(RedirectBrowserDto data)
        {
            ChromiumViewModel?.LoadUrl(data.Url, true);
        }

        private void OnPlayerTopMostRequest(PlayerTopMostRequest message)
        {
            TopMost = message.TopMost;
        }

        /// <summary>
        /// `async void`: every exception is caught here, so nothing escapes to the caller. The
        /// service runs on a thread-pool thread. Both predicates read `ChromiumViewModel.Url` each
        /// time they are called, so their answers follow navigation. If the token is cancelled, the
        /// await throws, the exception is logged as an error and `loginResult` stays false.
        /// </summary>
        private async void TryAutoLogin(AutomationAuthDto authDto, int hostWindowHandle, int browserWindowHandle, CancellationToken cancellationToken)
        {
            bool loginResult = false;

            try
            {
                _logger.Info($"Automation login started for credential: '{authDto.CredentialId}', requested url: '{Url}'");

                loginResult = await Task.Run(() => _automateAuthService.TryAutoLogin(authDto, hostWindowHandle, browserWindowHandle, EmbeddedBrowserWindow,
                                                                                     () => AutomationHelper.CanStartAutomation(authDto.AuthType, ChromiumViewModel.Url),
                                                                                     () => AutomationHelper.CanEndAutomation(authDto.AuthType, ChromiumViewModel.Url),
                                                                                     cancellationToken),
                                             cancellationToken);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Automation login failed for credential: '{authDto.CredentialId}', requested url: '{Url}'");
            }
            finally
            {
                // Runs on success, failure and cancellation alike, so every attempt ends with
                // exactly one outcome line.
                _logger.Info($"Automation login ended {(loginResult ? "successfully" : "unsuccessfully")} for credential: '{authDto.CredentialId}', requested url: '{Url}'");
            }
        }
    }
}

/*
 * Hosts a Chromium browser inside a WinForms host and rebuilds it each time a new
 * ChromiumViewModel arrives as the data context, wiring handlers from the model's BrowserOptions.
 * DataContextChanged creates the browser, then awaits a TaskCompletionSource that
 * OnIsBrowserInitializedChanged completes after applying or clearing cookies; only then is the
 * model told the browser is ready. Unloaded removes the devtools window, the browser and the host.
 * Keyboard shortcuts reach OnKeyDown from WPF KeyDown and also from the browser's own keyboard
 * handler, posted through the dispatcher.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CefSharp;
using CefSharp.WinForms.Host;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using NLog;
using Clipboard = System.Windows.Clipboard;
using Keyboard = System.Windows.Input.Keyboard;

#pragma warning disable CA1416

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// Interaction logic for ChromiumWebControl.xaml.
    /// </summary>
    public partial class ChromiumWebControl
    {
        /// <summary>Empty page url.</summary>
        public const string EmptyPageUrl = "about:blank";

        /// <summary>Logger.</summary>
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>Browser view model.</summary>
        private ChromiumViewModel _viewModel;

        /// <summary>
        /// Initialize browser control.
        /// </summary>
        private TaskCompletionSource<bool> _browserInitialized = new TaskCompletionSource<bool>();

        /// <summary>Current browser instance.</summary>
        private FWChromiumWebBrowser _browser;

        /// <summary>Dev tools window.</summary>
        private DevToolsWindow _devToolsWindow;

        /// <summary>Constructor.</summary>
        public ChromiumWebControl()
        {
            InitializeComponent();
            // Both handlers are attached only here, so once Unloaded detaches them the control no
            // longer reacts to keys or to a second unload.
            KeyDown += ChromiumWebControl_KeyDown;
            Unloaded += ChromiumWebControl_Unloaded;
        }

        /// <summary>Unload occurs when content is about to be removed from a tree that is connected to a presentation source.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private void ChromiumWebControl_Unloaded(object sender, RoutedEventArgs e)
        {
            KeyDown -= ChromiumWebControl_KeyDown;
            Unloaded -= ChromiumWebControl_Unloaded;
            // Clears the model's ready state before the browser it refers to is disposed below.
            _viewModel?.ResetInitialization();
            if (_devToolsWindow != null)
            {
                _devToolsWindow.Close();
                _devToolsWindow = null;
            }
            if (_browser != null)
            {
                // Handlers are detached before Dispose so that no late focus or initialization
                // event reaches this control for a disposed browser.
                _browser.GotFocus -= OnBrowserGotFocus;
                _browser.IsBrowserInitializedChanged -= OnIsBrowserInitializedChanged;
                _browser.Dispose();
                // Drops the registration that DataContextChanged made with SetEventSource under
                // the same InstanceId.
                FWChromiumWebBrowser.RemoveEventSource(_browser.InstanceId);
            }
            MainGrid.Children.Clear();
            // The grid is emptied first, then the WinForms host is disposed.
            BrowserHostControl.Dispose();
        }

        /// <summary>Handle Key down event.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private void ChromiumWebControl_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown();
        }

        /// <summary>Handle initialization event.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private void OnIsBrowserInitializedChanged(object sender, EventArgs e)
        {
            // The event also fires when the flag changes to false; only the change to true applies
            // cookies and releases the waiting DataContextChanged call.
            if (_browser.IsBrowserInitialized)
            {
                // Runs only when a cookie list exists and has at least one item.
                if (_viewModel.BrowserOptions.Cookies != null && _viewModel.BrowserOptions.Cookies.Items.Any())
                {
                    var setCookieCallback = new SetCookieCallback();
                    var cookies = _viewModel.BrowserOptions.Cookies.Items.Select(x => new global::CefSharp.Cookie
                    {
                        Domain = x.Domain,
                        Name = x.Name,
                        Value = x.Value,
                        HttpOnly = x.HttpOnly,
                        Path = x.Path,
                        SameSite = x.SameSite,
                        Secure = x.Secure,
                        Expires = x.Expires
                    }).ToArray();
                    
                    foreach (var cookie in cookies)
                    {
                        // Every cookie is set against the single Cookies.Url, sharing one callback
                        // object.
                        _browser.GetCookieManager().SetCookie(_viewModel.BrowserOptions.Cookies.Url, cookie, setCookieCallback);
                    }
                }
                
                if (_viewModel.BrowserOptions.ResetCookies != null)
                {
                    foreach (var domain in _viewModel.BrowserOptions.ResetCookies)
                    {
                        // One CookieCleaner visitor per listed domain; each decides per cookie
                        // whether to delete it.
                        _browser.GetCookieManager().VisitAllCookies(new CookieCleaner(domain));
                    }
                    // A single reload follows all cleanups, so the page is requested again.
                    _browser.Reload();
                }

                // TrySetResult does not throw if the flag is reported true more than once; this
                // resumes the await in DataContextChanged.
                _browserInitialized.TrySetResult(true);
            }
        }

        /// <summary>Handle key down.</summary>
        private void OnKeyDown()
        {
            // Requires Control alone, so Ctrl+Shift or Ctrl+Alt combinations match none of the
            // shortcuts below.
            var control = Keyboard.Modifiers == ModifierKeys.Control;
            if (control)
            {
                if (Keyboard.IsKeyDown(Key.C))
                {
                    try
                    {
                        // Clipboard access can throw, for example while another process holds the
                        // clipboard; the copy is then silently skipped.
                        Clipboard.SetText(_browser.Address);
                    }
                    catch (Exception)
                    {
                        // Ignore the exception.
                    }
                }

                // Both T and G must be held together with Control.
                if (Keyboard.IsKeyDown(Key.T) && Keyboard.IsKeyDown(Key.G))
                {
                    _browser.Load("chrome://gpu/");
                }

                if (Keyboard.IsKeyDown(Key.D))
                {
                    // A devtools window that is already open is brought forward instead of opening
                    // a second one.
                    if (_devToolsWindow != null && _devToolsWindow.IsLoaded)
                    {
                        _devToolsWindow.Activate();
                        return;
                    }

                    var host = _browser.GetBrowserHost();
                    // The host can be null before the native browser exists; Ctrl+D then does
                    // nothing.
                    if (host != null)
                    {
                        _devToolsWindow = new DevToolsWindow(host);
                        // Resetting the field on close lets the next Ctrl+D open a fresh window.
                        _devToolsWindow.Closed += (_, _) => _devToolsWindow = null;
                        _devToolsWindow.Show();
                    }
                }
            }
        }

        /// <summary>Handle Data context changed.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private async void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Null, other types and the model already in use are ignored, so the current browser
            // stays as it is.
            if (e.NewValue is ChromiumViewModel chVm && (ChromiumViewModel)e.NewValue != _viewModel)
            {
                _viewModel = chVm;
                if (!string.IsNullOrEmpty(_viewModel.BrowserOptions.CookiesPath))
                {
                    // The directory is created before it is used as the cache path; an empty path
                    // skips creation.
                    System.IO.Directory.CreateDirectory(_viewModel.BrowserOptions.CookiesPath);
                }

                var context = new RequestContextSettings()
                {
                    CachePath = _viewModel.BrowserOptions.CookiesPath,
                    PersistSessionCookies = true
                };

                // The previous browser is torn down the same way as in Unloaded before its
                // replacement is made.
                if (_browser != null)
                {
                    _browser.GotFocus -= OnBrowserGotFocus;
                    _browser.IsBrowserInitializedChanged -= OnIsBrowserInitializedChanged;
                    _browser.Dispose();
                    FWChromiumWebBrowser.RemoveEventSource(_browser.InstanceId);
                }

                // A fresh source is needed because the previous one may already be completed,
                // which would let the await below continue before the new browser is ready.
                _browserInitialized = new TaskCompletionSource<bool>();

                _browser = new FWChromiumWebBrowser(_viewModel.Url, new RequestContext(context))
                {
                    KeyboardHandler = new KeyboardHandler
                    {
                        KeyDown = () =>
                        {
                            Debug.Assert(Application.Current.Dispatcher != null, "Application.Current.Dispatcher != null");
                            // The handler may be called outside the UI thread; posting to the
                            // dispatcher makes OnKeyDown read WPF keyboard state and the clipboard
                            // on the UI thread.
                            Application.Current.Dispatcher.BeginInvoke((Action)OnKeyDown);
                        }
                    },
                    MenuHandler = new MenuHandler(),
                    DisplayHandler = new DisplayHandler(_viewModel.OnTitleChanged),
                    LifeSpanHandler = new LifeSpanHandler(url => _viewModel.OpenPopup(url)),
                    RequestHandler = new RequestHandler(
                        _viewModel.BrowserOptions.HttpMethod,
                        _viewModel.BrowserOptions.Url,
                        _viewModel.BrowserOptions.Headers,
                         _viewModel.BrowserOptions.FormData,
                        _viewModel.BrowserOptions.WhiteList,
                        _viewModel.BrowserOptions.BlackList,
                        _viewModel.BrowserOptions.AuthDataItems,
                        _viewModel.BrowserOptions.DisablePdfViewerToolbar),
                    RenderProcessMessageHandler = new RenderProcessMessageHandler(_viewModel.VirtualKeyboardService, _viewModel.BrowserOptions.Focus),
                    FocusHandler = new FocusHandler(_viewModel.VirtualKeyboardService)
                };

                _browser.GotFocus += OnBrowserGotFocus;
                // Registers this control under the new browser's InstanceId; the entry is removed
                // when the browser is replaced or unloaded.
                FWChromiumWebBrowser.SetEventSource(_browser.InstanceId, this);
                _browser.IsBrowserInitializedChanged += OnIsBrowserInitializedChanged;

                // Force redraw the browser control.
                BrowserHostControl.Visibility = Visibility.Collapsed;

                BrowserHostControl.Child = _browser;

                // Yielding lets the dispatcher process the collapsed state and the new child
                // before the host is shown again.
                await Task.Yield();

                BrowserHostControl.Visibility = Visibility.Visible;

                _viewModel.SetBrowser(_browser, BrowserHostControl);

                // Suspends until OnIsBrowserInitializedChanged completes the source; if the
                // browser never initializes, the steps below never run.
                await _browserInitialized.Task;

                // The local model is used, not the field, so the model that started this call is
                // the one marked initialized.
                chVm.SetBrowserInitialized();

                if (_viewModel.BrowserOptions.Focus)
                {
                    // Native focus is requested only when the options ask for it, and only after
                    // initialization.
                    _browser.GetBrowserHost().SetFocus(true);
                }
            }
        }

        /// <summary>Notify the virtual keyboard service that the browser got focus.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private void OnBrowserGotFocus(object sender, EventArgs e)
        {
            // Events from other senders or from a disposed browser are ignored.
            if (sender is not FWChromiumWebBrowser browser || browser.IsDisposed)
            {
                return;
            }

            _logger.Debug($"{browser.InstanceId} OnBrowserGotFocus.");
            // The view model may still be unset, in which case the keyboard service is not
            // notified.
            _viewModel?.VirtualKeyboardService.FocusChanged(browser.InstanceId);
        }

        /// <summary>Handle requests to change url.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Current event args.</param>
        private void OnUrlTextBoxOnKeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter pushes the typed text to the bound source; other keys leave the source to
            // the binding's own update trigger.
            if (e.Key == Key.Enter)
            {
                if (sender is not System.Windows.Controls.TextBox txt)
                {
                    return;
                }

                var binding = txt.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                // A text box without a Text binding has nothing to update.
                if (binding == null)
                {
                    return;
                }

                binding.UpdateSource();
            }
        }
    }
}

/*
 * Creates and tracks the embedded browser windows of one parent content. `SetParentWindow`
 * supplies the owner window, the host-control getter and the content id used for cookie storage.
 * `AddBrowser` substitutes device variables into the request, maps it to Chromium options and, on
 * the UI thread, builds the window and view model, sizes, shows and registers them under a new
 * Guid. Closed windows drop out of the map. `CloseBrowsers` closes them all, and `Invalidate` does
 * the same and then makes every later `AddBrowser` return `Guid.Empty`.
 */
using AutoMapper;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Extensions;
using RALDATIA.Agent.Shared.Helpers;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Player.Helpers;
using RALDATIA.Player.WebBrowser;
using RALDATIA.UI.Common;
using NLog;
using PubSub;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RALDATIA.Player.EmbeddedBrowser
{
    public class EmbeddedBrowsersHost : IEmbeddedBrowsersHost
    {
        private readonly IVirtualKeyboardService _virtualKeyboardService;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ISubscriber _subscriber;
        private readonly IAutomateAuthService _automateAuthService;
        private readonly IMapper _mapper;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Keyed by the Guid that `AddBrowser` returns. Entries are added inside the dispatcher
        /// call and removed when a window closes or on `CloseBrowsers`.
        /// </summary>
        private readonly Dictionary<Guid, IEmbeddedBrowser> _browsers = [];
        
        /// <summary>
        /// Once set it is never reset. `AddBrowser` checks it before the work, inside the
        /// dispatcher call and after it, so a host invalidated in between adds no browser or
        /// reports `Guid.Empty`.
        /// </summary>
        private bool _invalidated;

        /// <summary>
        /// Stays `Guid.Empty` until `SetParentWindow` runs. The cookie store path is derived from
        /// it.
        /// </summary>
        private Guid _parentContentId = Guid.Empty;
        private IWindow _parentWindow;
        private Func<FrameworkElement> _rootControl;


        public EmbeddedBrowsersHost(IVirtualKeyboardService virtualKeyboardService, IDeviceInfoProvider deviceInfoProvider, ISubscriber subscriber,
                                    IAutomateAuthService automateAuthService, IMapper mapper)
        {
            _virtualKeyboardService = virtualKeyboardService;
            _deviceInfoProvider = deviceInfoProvider;
            _subscriber = subscriber;
            _automateAuthService = automateAuthService;
            _mapper = mapper;

            _logger.Trace($"Host '{Id}' created");
        }

        public Guid Id { get; } = Guid.NewGuid();

        public int BrowsersCount => _browsers.Count;

        /// <summary>
        /// Without this call, new windows have no owner or host control and are placed at
        /// view-model coordinates taken as screen coordinates.
        /// </summary>
        public void SetParentWindow(IWindow window, Func<FrameworkElement> rootControl, Guid parentContentId)
        {
            _parentWindow = window;
            _rootControl = rootControl;
            _parentContentId = parentContentId;
        }

        public Guid AddBrowser(AddBrowserDto data)
        {
            if (_invalidated)
                return Guid.Empty;

            //Handle substitutions (DeviceVariables, System Variables)
            data.Url = ReplacementHelper.SubstituteVariables(data.Url, _deviceInfoProvider.DeviceVariables, "en");
            data.Headers = ReplacementHelper.SubstituteVariables(data.Headers, _deviceInfoProvider.DeviceVariables, "en");
            data.FormData = ReplacementHelper.SubstituteVariables(data.FormData, _deviceInfoProvider.DeviceVariables, "en");

            Guid browserId = Guid.NewGuid();

            // Both paths are derived after substitution, so the per-embed path uses the final URL.
            string scCookiesStorePath = CefCacheHelper.GetCookiesStorePath(_parentContentId);
            // Stateless gives no cookie path. `UseScreenFlowCache` shares the content's store.
            // Otherwise each embed gets a path derived from the content store and its URL.
            string cookiesStorePath = data.Stateless ? null : (data.UseScreenFlowCache ? scCookiesStorePath : CefCacheHelper.GetEmbedCookiesStorePath(scCookiesStorePath, data.Url));

            var options = _mapper.Map<ChromiumViewModelOptions>(data);
            options.CookiesPath = cookiesStorePath;
            options.Longitude = _deviceInfoProvider.Longitude;
            options.Latitude = _deviceInfoProvider.Latitude;

            options.AuthDataItems = GetAuthDataItems();

            // `Invoke` is synchronous, so the browser is already in `_browsers` when the following
            // lines run.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_invalidated)
                    return;

                var browserWindow = new EmbeddedBrowserWindow();
                var viewModel = new EmbeddedBrowserViewModel(options,
                                                             data.Url,
                                                             _virtualKeyboardService,
                                                             _subscriber,
                                                             _automateAuthService,
                                                             browserId);
                // Must come before `Initialize` and the size setters: both use
                // `EmbeddedBrowserWindow`, which this assignment sets and which starts the URL
                // load.
                browserWindow.ViewModel = viewModel;

                viewModel.Initialize(_parentWindow, _rootControl);

                // Each `Left`/`Top` assignment repositions the window through `PropertyChanged`,
                // and `Width`/`Height` resize it directly.
                viewModel.Left = data.Left;
                viewModel.Top = data.Top;
                viewModel.Width = data.Width;
                viewModel.Height = data.Height;

                browserWindow.Show();
                browserWindow.Closed += OnEmbeddedBrowserWindowClosed;

                _browsers.Add(browserId, viewModel);
            });

            if (_invalidated)
                return Guid.Empty;

            _logger.Trace($"Host '{Id}'. Browsers: {_browsers.Count}.");

            return browserId;
        }

        /// <summary>
        /// The entry is found by view-model reference. If it is already gone, `FirstOrDefault`
        /// yields a `Guid.Empty` key and `Remove` changes nothing.
        /// </summary>
        private void OnEmbeddedBrowserWindowClosed(object sender, EventArgs e)
        {
            var window = (EmbeddedBrowserWindow)sender;
            window.Closed -= OnEmbeddedBrowserWindowClosed;

            var id = _browsers.FirstOrDefault(x => x.Value == window.ViewModel).Key;
            _browsers.Remove(id);

            _logger.Trace($"Host '{Id}'. Browsers: {_browsers.Count}.");
        }

        public IEmbeddedBrowser GetBrowser(Guid id)
        {
            return _browsers.GetValueOrDefault(id);
        }

        /// <summary>
        /// Each `Close` tears down its window on the dispatcher and cancels any running auto-login.
        /// The map is then cleared.
        /// </summary>
        public void CloseBrowsers()
        {
            foreach (var browser in _browsers.Values)
                browser.Close();

            _browsers.Clear();

            _logger.Trace($"Host '{Id}'. All browsers closed.");
        }

        /// <summary>
        /// Permanent: no code resets `_invalidated`, so this host creates no more browsers.
        /// </summary>
        public void Invalidate()
        {
            CloseBrowsers();
            _invalidated = true;

            _logger.Trace($"Host '{Id}' invalidated");
        }

        /// <summary>
        /// Saved web credentials come from the "web_credentials" device variable, with null as the
        /// default.
        /// </summary>
        private AuthDataItem[] GetAuthDataItems()
        {
            return _deviceInfoProvider.GetDeviceVariableValueAsJsonObject<AuthDataItem[]>("web_credentials", null);
        }
    }
}

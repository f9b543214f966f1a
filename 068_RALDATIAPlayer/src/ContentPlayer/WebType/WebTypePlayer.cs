/*
 * Shows a web page in a Chromium view model built during Init. The view model uses a cookie store
 * chosen by ContentPlayId and the device's coordinates. Play loads the URL, behind a transition
 * image when the parent supports transitions, and the page becomes visible once the page-loaded
 * event fires. That event also sets the browser subprocess volume. Stop blanks the page and
 * Dispose unsubscribes and disposes the browser, so both need InitInternal to have run.
 */
using System.Collections.Generic;
using System.Windows;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Player.Helpers;
using RALDATIA.Player.Interfaces;
using RALDATIA.Player.WebBrowser;
using GalraNo.Common.Domain.Enums;
using NLog;

namespace RALDATIA.Player.ContentPlayer.WebType
{
    public class WebTypePlayer : BasePlayer, IAudioSupported
    {
        private readonly IVirtualKeyboardService _virtualKeyboardService;

        private readonly IDeviceInfoProvider _deviceInfoProvider;

        private ChromiumViewModel _webControl;
        private string _url;
        private double _audioVolume;

        public WebTypePlayer(IFilesRepository fileRepository, IHistoryService historyService, IDeviceInfoProvider deviceInfoProvider, IVirtualKeyboardService virtualKeyboardService, Logger logger) : base(fileRepository, historyService, logger)
        {
            _virtualKeyboardService = virtualKeyboardService;

            _deviceInfoProvider = deviceInfoProvider;


            // Starts collapsed; it becomes visible on page load, or through the base Play and
            // Show.
            Visibility = Visibility.Collapsed;

            // ждем, пока станица загрузится и после этого отображаем
            ShowAfterPageLoaded = true;
        }

        public override string TemplateKey => "WebContentTypePlayer";

        public override IEnumerable<ContentType> ContentType
        {
            get => new[]
                   {
                       GalraNo.Common.Domain.Enums.ContentType.Web
                   };
        }

        public ChromiumViewModel WebControl
        {
            get => _webControl;
            set => SetProperty(ref _webControl, value);
        }

        public double AudioVolume
        {
            get => _audioVolume;
            set => SetProperty(ref _audioVolume, value);
        }

        /// <summary>
        /// Показывать ли контрол сразу после его загрузки или ждать загрузки страницы
        /// </summary>
        public bool ShowAfterPageLoaded { get; set; }

        double IAudioSupported.OriginAudioVolume { get; set; }

        protected override void DeInit()
        {
            WebControl.PageLoaded -= OnWebControlPageLoaded;
            WebControl.Dispose();
        }

        protected override void InitInternal(string contentPath)
        {
            _url = contentPath;

            // Cookies are stored per content play id, so in preview mode all content shares the
            // preview id's store.
            string cookiesPath = CefCacheHelper.GetCookiesStorePath(ContentPlayId);

            var options = new ChromiumViewModelOptions()
                          {
                              CookiesPath = cookiesPath,
                              Longitude = _deviceInfoProvider.Longitude, 
                              Latitude = _deviceInfoProvider.Latitude,
                          };

            // A new browser is created on each Init without disposing the previous one here.
            WebControl = new ChromiumViewModel(options, _url, _virtualKeyboardService: _virtualKeyboardService);

            WebControl.PageLoaded += OnWebControlPageLoaded;
        }

        private void OnWebControlPageLoaded(object sender, System.EventArgs e)
        {
            if(ShowAfterPageLoaded)
            {
                Visibility = Visibility.Visible;
                TransitionImageVisibility = Visibility.Collapsed;
            }

            // Volume is applied by subprocess name on every page load, so every such process is
            // affected, not just this player's.
            AudioHelper.SetProcessVolume("CefSharp.BrowserSubprocess", AudioVolume, 100, 100);
        }

        protected override void PlayInternal()
        {
            Logger.Trace($"PlayInternal. Load url '{_url}'");

            // The base Play has already set the player visible; here the browser is hidden again
            // so the transition image covers the page while it loads.
            if(ParentPlayerTransitionEffectSupported)
            {
                TransitionImageVisibility = Visibility.Visible;
                Visibility = Visibility.Hidden;
            }

            WebControl.LoadUrl(_url);
        }

        protected override void StopInternal()
        {
            WebControl.Stop();
            // Loading about:blank clears the page so the next Play starts from an empty browser.
            WebControl.LoadUrl("about:blank");
        }

        protected override void InitPreview()
        {
        }
    }
}

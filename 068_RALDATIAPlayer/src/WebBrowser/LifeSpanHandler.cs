/*
 * Sends every popup request's target URL to the supplied action and stops Chromium from opening
 * its own popup window.
 */
using System;
using CefSharp;

namespace RALDATIA.Player.WebBrowser
{
    public class LifeSpanHandler : ILifeSpanHandler
    {
        private readonly Action<string> _openPopupAction;

        public LifeSpanHandler(Action<string> openPopupAction)
        {
            _openPopupAction = openPopupAction;
        }

        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl,
            string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures,
            IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // No browser is supplied for the popup; returning true cancels Chromium's own popup,
            // leaving display to the action.
            newBrowser = null;
            _openPopupAction(targetUrl);
            return true;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        /// <summary>
        /// Returns true for every browser regardless of state.
        /// </summary>
        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return true;
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }
}

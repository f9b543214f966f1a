/*
 * Applies navigation rules and credentials to a Chromium browser. Every top-level navigation is
 * checked against the white and black lists and cancelled when WhiteBlackListsChecker reports it
 * banned. HTTP authentication challenges are answered from the configured AuthDataItem list. Every
 * resource request gets a fresh CustomResourceRequestHandler carrying the method, URL, headers,
 * form data and PDF toolbar setting given here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using CefSharp;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Player.WebBrowser
{
    public class RequestHandler : IRequestHandler
    {
        private readonly string[] _urlWhiteList;
        private readonly string[] _urlBlackList;
        private readonly AuthDataItem[] _authDataItems;
        private readonly string _url;
        private readonly HttpMethod _httpMethod;
        private readonly Dictionary<string, string> _headers;
        private readonly Dictionary<string, string> _formData;
        private readonly bool _disablePdfViewerToolbar;

        public RequestHandler(HttpMethod httpMethod, string url, Dictionary<string, string> headers,
            Dictionary<string, string> formData, string[] urlWhiteList, string[] urlBlackList, AuthDataItem[] authDataItems,
            bool disablePdfViewerToolbar)
        {
            _urlWhiteList = urlWhiteList;
            _urlBlackList = urlBlackList;
            _authDataItems = authDataItems;
            _httpMethod = httpMethod;
            _url = url;
            _headers = headers;
            _formData = formData;
            _disablePdfViewerToolbar = disablePdfViewerToolbar;
        }

        public bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy,
            string host,
            int port, string realm, string scheme, IAuthCallback callback)
        {
            // The first item whose Url is null, which matches any origin, or whose lower-cased Url
            // is a substring of originUrl wins. originUrl itself is not lower-cased, so an item
            // whose Url contains capitals only matches an origin written in lower case.
            AuthDataItem authData = _authDataItems?.FirstOrDefault(x => x.Url == null || originUrl.Contains(x.Url.ToLower()));
            if (authData != null)
            {
                callback.Continue(authData.UserName, authData.Password);
            }

            // Returning false when nothing matches lets Chromium cancel the authentication
            // request.
            return authData != null;
        }

        public IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request, bool isNavigation, bool isDownload, string requestInitiator,
            ref bool disableDefaultHandling)
        {
            // A new handler is created for each request; all of them share the same dictionaries
            // passed to the constructor.
            return new CustomResourceRequestHandler(_httpMethod, _url, _headers, _formData, _disablePdfViewerToolbar);
        }

        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            IRequest request, bool userGesture, bool isRedirect)
        {
            
            // Form submissions and all other navigations go through the same list check; returning
            // true cancels the navigation.
            if (request.TransitionType == TransitionType.FormSubmit)
            {
                   return WhiteBlackListsChecker.IsUrlBanned(_urlWhiteList, _urlBlackList, request.Url); 
            }
            return WhiteBlackListsChecker.IsUrlBanned(_urlWhiteList, _urlBlackList, request.Url);
        }

        public bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode,
            string requestUrl,
            ISslInfo sslInfo, IRequestCallback callback)
        {
            // Returning false cancels the request on any certificate error.
            return false;
        }

        public void OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            // Returning true cancels navigations Chromium would open in a new tab or window from
            // this browser.
            return true;
        }

        public void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status,
            int errorCode, string errorMessage)
        {
        }

        public bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host,
            int port,
            X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            return true;
        }
    }
}

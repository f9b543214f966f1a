using System;
using System.Collections.Generic;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// How a Chromium view is set up: its cookie store, request rules, credentials and zoom. A null
    /// CookiesPath gives a stateless browser.
    /// </summary>
    public class ChromiumViewModelOptions
    {
        public string CookiesPath { get; set; }
        public double? Longitude { get; set; }
        public double? Latitude { get; set; }
        public double ZoomLevel { get; set; }
        public bool Focus { get; set; }
        public string Url { get; set; }
        public HttpMethod HttpMethod { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public Dictionary<string, string> FormData { get; set; }
        public string[] WhiteList { get; set; }
        public string[] BlackList { get; set; }
        public bool DisablePdfViewerToolbar { get; set; }
        public AuthDataItem[] AuthDataItems { get; set; }
        public AutomationAuthDto AutomationAuthItem { get; set; }

        /// <summary>Cookies set once the browser is initialised.</summary>
        public ChromiumCookies Cookies { get; set; }

        /// <summary>Domains whose cookies are deleted once the browser is initialised.</summary>
        public string[] ResetCookies { get; set; }
    }

    /// <summary>Cookies to set, all against one url.</summary>
    public class ChromiumCookies
    {
        public string Url { get; set; }
        public List<ChromiumCookie> Items { get; set; } = new List<ChromiumCookie>();
    }

    public class ChromiumCookie
    {
        public string Domain { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Path { get; set; }
        public bool HttpOnly { get; set; }
        public bool Secure { get; set; }
        public CefSharp.Enums.CookieSameSite SameSite { get; set; }
        public DateTime? Expires { get; set; }
    }
}

using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// A browser to embed in a host window, at the given place. Url, Headers and FormData may hold
    /// device variable placeholders; ZoomPercentage 100 is no zoom.
    /// </summary>
    public class AddBrowserDto : MoveBrowserDto
    {
        public string Url { get; set; }
        public string Headers { get; set; }
        public string FormData { get; set; }
        public Enums.HttpMethod HttpMethod { get; set; }
        public bool Stateless { get; set; }
        public bool UseScreenFlowCache { get; set; }
        public bool ResetCookies { get; set; }
        public bool Focus { get; set; }
        public bool DisablePdfViewerToolbar { get; set; }
        public string[] WhiteList { get; set; }
        public string[] BlackList { get; set; }
        public double ZoomPercentage { get; set; } = 100;
    }
}

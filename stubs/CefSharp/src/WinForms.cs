// Stand-in for CefSharp.WinForms (not served here): the Windows Forms browser control. Plain stand-in:
// an empty control that remembers its address and reports itself initialised once its handle exists.
using System;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class CefSettings : CefSettingsBase
    {
    }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly IRequestContext _requestContext;
        private bool _isBrowserInitialized;

        public ChromiumWebBrowser(string address, IRequestContext requestContext = null)
        {
            Address = address;
            _requestContext = requestContext ?? new RequestContext(new RequestContextSettings());
        }

        public event EventHandler IsBrowserInitializedChanged;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address { get; private set; }

        public bool IsBrowserInitialized => _isBrowserInitialized;

        public IKeyboardHandler KeyboardHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDisplayHandler DisplayHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IRenderProcessMessageHandler RenderProcessMessageHandler { get; set; }
        public IFocusHandler FocusHandler { get; set; }

        public void Load(string url)
        {
            Address = url;
            if (_isBrowserInitialized)
            {
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(null, new MainFrame(url), 200));
            }
        }

        public void Stop()
        {
        }

        public void Reload()
        {
        }

        public IBrowser GetBrowser() => null;

        public IBrowserHost GetBrowserHost() => null;

        public ICookieManager GetCookieManager() => _requestContext.GetCookieManager(null);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!_isBrowserInitialized)
            {
                _isBrowserInitialized = true;
                IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace CefSharp.WinForms
{
    internal class MainFrame : IFrame
    {
        public MainFrame(string url)
        {
            Url = url;
        }

        public bool IsMain => true;

        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
        }

        public void Dispose()
        {
        }
    }
}

namespace CefSharp.WinForms.Host
{
    public class ChromiumHostControl : Control
    {
    }
}

namespace CefSharp.WinForms.Internals
{
    public class DefaultFocusHandler : IFocusHandler
    {
        public virtual void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public virtual bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source) => false;

        public virtual void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next)
        {
        }
    }
}

/*
 * Watches DOM focus changes and tells the virtual keyboard service, with the browser's InstanceId,
 * whenever focus moves between an editable and a non-editable node. A node counts as editable if
 * its tag is INPUT, SELECT or TEXTAREA, if it is a SPAN whose pseudo attribute contains edit, or
 * if its contenteditable attribute contains true. The constructor's initiallyFocused flag is
 * forwarded only with the first change, and only if that change comes within about one second;
 * after that the service is told true. A null node counts as not editable.
 */
using System.Linq;
using System.Threading.Tasks;
using CefSharp;
using RALDATIA.Agent.Shared.Interfaces;

namespace RALDATIA.Player.WebBrowser
{
    public class RenderProcessMessageHandler : IRenderProcessMessageHandler
    {
        private readonly IVirtualKeyboardService _virtualKeyboardService;
        private bool _inputIsActive;
        /// <summary>
        /// Cleared to null by the first focus event or after one second, whichever comes first;
        /// null is reported as true.
        /// </summary>
        private bool? _initiallyFocused;

        private readonly string[] _inputTags = new[]
        {
            "INPUT",
            "SELECT",
            "TEXTAREA"
        };

        public RenderProcessMessageHandler(IVirtualKeyboardService virtualKeyboardService, bool initiallyFocused)
        {
            _initiallyFocused = initiallyFocused;
            _virtualKeyboardService = virtualKeyboardService;
            //clean initial state after some long time should remove any unhandled edge cases.
            Task.Run(async () =>
            {
                await Task.Delay(1000);
                _initiallyFocused = null;
            });
        }

        public void OnContextCreated(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
        }

        public void OnContextReleased(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
        }

        public void OnFocusedNodeChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IDomNode node)
        {
            // Tag comparisons are ordinal and case-sensitive, so only upper-case tag names match.
            var isInteractive = _inputTags.Any(x => string.CompareOrdinal(x, node?.TagName) == 0)
                                || (string.CompareOrdinal("SPAN", node?.TagName) == 0 && node?["pseudo"]?.Contains("edit") == true)
                                || node?["contenteditable"]?.Contains("true") == true;

            //sometimes when SPAN is focused we get additional event for implicitly focused html or body tag. Ignore it.
            if (_inputIsActive == isInteractive)
            {
                _initiallyFocused = null;
                return;
            }

            _inputIsActive = isInteractive;
            // Example: constructed with initiallyFocused false, a first focus on an INPUT within
            // the first second calls InputActive(id, true, false); a later move to a plain DIV
            // calls InputActive(id, false, true).
            _virtualKeyboardService.InputActive(GetBrowserId(chromiumWebBrowser), _inputIsActive, _initiallyFocused ?? true);
            _initiallyFocused = null;
        }

        public void OnUncaughtException(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
            JavascriptException exception)
        {
        }

        private int GetBrowserId(IWebBrowser chromiumWebBrowser)
        {
            // Browsers that are not FWChromiumWebBrowser are reported with id -1.
            return (chromiumWebBrowser as FWChromiumWebBrowser)?.InstanceId ?? -1;
        }
    }
}

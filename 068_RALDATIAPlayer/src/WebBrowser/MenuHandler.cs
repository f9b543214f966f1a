using CefSharp;

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// Kiosk browsers show no context menu: the menu is emptied before it opens.
    /// </summary>
    public class MenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            model.Clear();
        }
    }
}

/*
 * Receives the result of an asynchronous cookie write and logs a warning when it failed; there is
 * nothing to release, and IsDisposed is always false.
 */
using CefSharp;
using NLog;

namespace RALDATIA.Player.WebBrowser;

public class SetCookieCallback : ISetCookieCallback
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public void Dispose()
    {
        // no need to dispose anything
    }

    public void OnComplete(bool success)
    {
        if (!success)
        {
            _logger.Warn("Set cookie error.");
        }
    }

    public bool IsDisposed => false;
}

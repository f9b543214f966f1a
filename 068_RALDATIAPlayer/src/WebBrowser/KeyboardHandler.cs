/*
 * Invokes the KeyDown action on every raw key-down before the page sees it, then returns false so
 * the key is still processed normally. KeyDown is called without a null check, so it must be
 * assigned before any key arrives.
 */
using System;
using CefSharp;

namespace RALDATIA.Player.WebBrowser
{
    public class KeyboardHandler : IKeyboardHandler
    {
        public Action KeyDown { get; set; }

        public bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode,
            int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            if (type == KeyType.RawKeyDown)
            {
                KeyDown();
            }

            return false;
        }

        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode,
            int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return false;
        }
    }
}

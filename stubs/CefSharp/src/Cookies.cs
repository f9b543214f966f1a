// Stand-in for CefSharp (not served here): cookies of a request context. Plain stand-in: an in-memory list.
using System;
using System.Collections.Generic;
using System.Linq;
using CefSharp.Enums;

namespace CefSharp
{
    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public DateTime? Expires { get; set; }
        public CookieSameSite SameSite { get; set; }
    }

    public interface ICookieVisitor : IDisposable
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface ISetCookieCallback : IDisposable
    {
        void OnComplete(bool success);

        bool IsDisposed { get; }
    }

    public interface ICookieManager
    {
        bool SetCookie(string url, Cookie cookie, ISetCookieCallback callback = null);

        bool VisitAllCookies(ICookieVisitor visitor);
    }

    internal class CookieManager : ICookieManager
    {
        private readonly List<Cookie> _cookies = new List<Cookie>();

        public bool SetCookie(string url, Cookie cookie, ISetCookieCallback callback = null)
        {
            lock (_cookies)
            {
                _cookies.RemoveAll(x => x.Name == cookie.Name && x.Domain == cookie.Domain && x.Path == cookie.Path);
                _cookies.Add(cookie);
            }
            callback?.OnComplete(true);
            return true;
        }

        public bool VisitAllCookies(ICookieVisitor visitor)
        {
            Cookie[] cookies;
            lock (_cookies)
            {
                cookies = _cookies.ToArray();
            }
            for (var i = 0; i < cookies.Length; i++)
            {
                var delete = false;
                var goOn = visitor.Visit(cookies[i], i, cookies.Length, ref delete);
                if (delete)
                {
                    lock (_cookies)
                    {
                        _cookies.Remove(cookies[i]);
                    }
                }
                if (!goOn)
                {
                    break;
                }
            }
            visitor.Dispose();
            return true;
        }
    }
}

namespace CefSharp.Enums
{
    public enum CookieSameSite
    {
        Unspecified = 0,
        NoRestriction,
        LaxMode,
        StrictMode
    }

    public enum CursorType
    {
        Pointer = 0
    }
}

namespace CefSharp.Structs
{
    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public struct CursorInfo
    {
    }
}

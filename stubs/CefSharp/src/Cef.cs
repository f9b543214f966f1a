// Stand-in for CefSharp (not served here): global set-up of the Chromium engine. Plain stand-in: nothing starts.
using System.Collections.Generic;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettingsBase settings)
        {
            IsInitialized = true;
            return true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }

    public static class CefSharpSettings
    {
        public static bool SubprocessExitIfParentProcessClosed { get; set; }

        public static bool FocusedNodeChangedEnabled { get; set; }

        public static ProxyOptions Proxy { get; set; }
    }

    public class ProxyOptions
    {
        public ProxyOptions(string ip, string port, string username = "", string password = "", string byPassList = "")
        {
            IP = ip;
            Port = port;
            Username = username;
            Password = password;
            ByPassList = byPassList;
        }

        public string IP { get; }
        public string Port { get; }
        public string Username { get; }
        public string Password { get; }
        public string ByPassList { get; }
    }

    public abstract class CefSettingsBase
    {
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
        public string LogFile { get; set; }
        public LogSeverity LogSeverity { get; set; }
        public string RootCachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
        public bool IgnoreCertificateErrors { get; set; }
        public string Locale { get; set; }
    }

    public enum LogSeverity
    {
        Default = 0,
        Verbose = 1,
        Debug = Verbose,
        Info = 2,
        Warning = 3,
        Error = 4,
        Fatal = 5,
        Disable = 99
    }

    public class RequestContextSettings
    {
        public string CachePath { get; set; }
        public bool PersistSessionCookies { get; set; }
    }

    public interface IRequestContext
    {
        ICookieManager GetCookieManager(ICompletionCallback callback);
    }

    public interface ICompletionCallback
    {
    }

    public class RequestContext : IRequestContext
    {
        private readonly CookieManager _cookieManager = new CookieManager();

        public RequestContext(RequestContextSettings settings)
        {
            Settings = settings;
        }

        public RequestContextSettings Settings { get; }

        public ICookieManager GetCookieManager(ICompletionCallback callback) => _cookieManager;
    }
}

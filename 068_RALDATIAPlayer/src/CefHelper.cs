/*
 * Sets up and shuts down the Chromium runtime used through CefSharp. InitializeResolver hooks
 * assembly resolution so CefSharp assemblies load from the x64 or x86 subfolder that matches the
 * process. InitializeCefSharp creates the cache root, starts CefCacheHelper's cleanup loop in the
 * background, builds Cef settings from application settings and the proxy type, and calls
 * Cef.Initialize. Shutdown cancels that loop through the shared static token source, then shuts
 * Cef down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Runtime.CompilerServices;
using CefSharp;
using CefSharp.WinForms;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Extensions;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Common;
using NLog;

namespace RALDATIA.Player
{
    public static class CefHelper
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public const string CefSharpBrowserSubprocessName = "CefSharp.BrowserSubprocess";
        private const string ChromiumParamsKey = "Player.ChromiumParams";
        /// <summary>
        /// Shared by the background cleanup started in InitializeCefSharp and by Shutdown, which
        /// cancels and disposes it.
        /// </summary>
        static readonly CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        public static void InitializeResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += Resolver;
        }

        /// <summary>
        /// NoInlining keeps this method from being compiled into its caller. The CefSharp types it
        /// references are therefore loaded only when this method itself is compiled, by which point
        /// InitializeResolver can already have hooked AssemblyResolve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task InitializeCefSharp(IAppSettingsProvider appSettingsProvider)
        {
            // The cookies root has to exist before the cleanup task enumerates it and before Cef
            // uses it as RootCachePath.
            Directory.CreateDirectory(FilesHelper.CookiesPath);

            // Started without awaiting; the cleanup loop keeps running until Shutdown cancels the
            // token.
            Task.Run(() => CefCacheHelper.CleanupThread(CancellationTokenSource.Token));

            CefSharpSettings.SubprocessExitIfParentProcessClosed = true;
            CefSharpSettings.FocusedNodeChangedEnabled = true;
            var logPath = Path.Combine(FileHelper.BuildFullPath("Logs"), "cef.log"); 
            var settings = new CefSettings()
            {
                LogFile = logPath
            };
            settings.LogSeverity = appSettingsProvider.GetValueOrDefault<LogSeverity>("Application.CefLogSeverity", LogSeverity.Default);
 
            settings.CefCommandLineArgs.Add("enable-media-stream", "1");
            settings.CefCommandLineArgs.Add("enable-smooth-scrolling", "1");            
            settings.CefCommandLineArgs.Add("enable-overlay-scrollbar", "1");
            settings.CefCommandLineArgs.Add("force-device-scale-factor", "1");

            // Removing first means the key ends up holding exactly this value, whether or not an
            // entry for it already existed.
            settings.CefCommandLineArgs.Remove("enable-system-flash");
            settings.CefCommandLineArgs.Add("enable-system-flash", "1");

            settings.CefCommandLineArgs.Add("disable-web-security", "1");
            settings.CefCommandLineArgs.Add("autoplay-policy", "no-user-gesture-required");

            settings.RootCachePath = FilesHelper.CookiesPath;
            settings.PersistSessionCookies = true;

            settings.CefCommandLineArgs.Add("disable-gpu-compositing", "1");

            // Configured parameters are applied after the defaults, so each key replaces any
            // default of the same name. The value "__remove__", in any letter case, deletes the
            // key instead. For example, "disable-web-security:__remove__;lang:de" drops that flag
            // and adds lang=de.
            foreach (var parameter in ParseParams(
                         appSettingsProvider.GetValueOrDefault<string>(ChromiumParamsKey, string.Empty)))
            {
                settings.CefCommandLineArgs.Remove(parameter.Key);
                if (!string.Equals(parameter.Value, "__remove__", StringComparison.OrdinalIgnoreCase))
                {
                    settings.CefCommandLineArgs.Add(parameter.Key, parameter.Value);
                }
            }

            var proxyAddress = appSettingsProvider.GetValueOrDefault<string>("Application.ProxyAddress", string.Empty);
            var proxyUser = appSettingsProvider.GetValueOrDefault<string>("Application.ProxyUser", string.Empty);
            var proxyPasswd = appSettingsProvider.GetValueOrDefault<string>("Application.ProxyPassword", string.Empty);
            var proxyByPass = appSettingsProvider.GetValueOrDefault<string>("Application.ProxyByPass", string.Empty);
            var platformUrl = appSettingsProvider.GetValueOrDefault<string>("GalraNoClient.BaseUrl", string.Empty);

            switch (GalraNoHttpClient.ProxyType)
            {
                case Agent.GalraNoClient.Enums.ProxyType.ProxyInUse:
                {
                    var proxyParams = proxyAddress.Replace("//", "").Split(':');
                    if (proxyParams.Length > 2)
                    {
                        CefSharpSettings.Proxy = new ProxyOptions(
                            proxyParams[1],
                            proxyParams[2],
                            proxyUser,
                            proxyPasswd,
                            proxyByPass);
                        LogManager.GetCurrentClassLogger().Trace(
                            $@"Application proxy settings '{proxyAddress}' for Chromium component in use");
                    }
                    else
                    {
                        LogManager.GetCurrentClassLogger().Error(
                            $@"Application proxy settings '{proxyAddress}' for Chromium component is invalid");
                    }
                }
                    break;
                case Agent.GalraNoClient.Enums.ProxyType.SystemProxyInUse:
                {
                    var systemStoredProxyParams = await SystemProxyExtensions.GetSystemProxySettings(platformUrl);
                    // Error has three states here: null only logs the message and sets no proxy,
                    // false applies the returned host, port and credentials, and true logs the
                    // message as an error.
                    if (systemStoredProxyParams.Error == null)
                    {
                        LogManager.GetCurrentClassLogger().Trace(systemStoredProxyParams.Message);
                    }
                    else
                    {
                        if (systemStoredProxyParams.Error == false)
                        {
                            CefSharpSettings.Proxy = new ProxyOptions(
                                systemStoredProxyParams.Host,
                                systemStoredProxyParams.Port,
                                systemStoredProxyParams.User,
                                systemStoredProxyParams.Password,
                                proxyByPass);
                            LogManager.GetCurrentClassLogger().Trace(systemStoredProxyParams.Message);
                        }
                        else
                        {
                            LogManager.GetCurrentClassLogger().Error(systemStoredProxyParams.Message);
                        }
                    }
                }
                    break;
                default:
                    // With no proxy type in use, Chromium is told to connect directly.
                    settings.CefCommandLineArgs.Add("no-proxy-server", "1");
                    break;
            }

            settings.IgnoreCertificateErrors = appSettingsProvider.GetValueOrDefault<bool>("Application.CefDisableServerCertificateValidation", false);

            var cefLocale = appSettingsProvider.GetValueOrDefault<string>("Application.CefLocale", string.Empty);
            if (!string.IsNullOrEmpty(cefLocale))
            {
                settings.Locale = cefLocale;
            }

            // Comes last so that every value assigned above is in place when Cef starts.
            Cef.Initialize(settings);
        }

        public static void Shutdown()
        {
            CancellationTokenSource.Cancel();
            CancellationTokenSource.Dispose();
            Cef.Shutdown();
        }

        /// <summary>
        /// Handles only names starting with "CefSharp". The simple name before the first comma,
        /// such as "CefSharp.Core" from "CefSharp.Core, Version=...", becomes "CefSharp.Core.dll"
        /// under the application base's x64 or x86 folder. Null is returned when that file is
        /// missing and for any other assembly.
        /// </summary>
        static Assembly Resolver(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("CefSharp"))
            {
                var assemblyName = args.Name.Split(new[] {','}, 2)[0] + ".dll";
                Debug.Assert(AppDomain.CurrentDomain.SetupInformation.ApplicationBase != null,
                    "AppDomain.CurrentDomain.SetupInformation.ApplicationBase != null");
                var archSpecificPath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase,
                    Environment.Is64BitProcess ? "x64" : "x86",
                    assemblyName);

                return File.Exists(archSpecificPath) ? Assembly.LoadFile(archSpecificPath) : null;
            }

            return null;
        }

        /// <summary>
        /// Splits "key:value" pairs on semicolons, and only the text between the first and second
        /// colon becomes the value. So "a:b:c" yields a=b, and a key without a colon gets an empty
        /// value. A later duplicate key overwrites an earlier one, and empty entries, such as one
        /// after a trailing semicolon, are warned about and skipped.
        /// </summary>
        private static Dictionary<string, string> ParseParams(string parameters)
        {
            var dictParams = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(parameters))
            {
                foreach (var parameter in parameters.Split(';'))
                {
                    var paramValues = parameter.Split(':');
                    if (!string.IsNullOrEmpty(paramValues[0]))
                    {
                        dictParams[paramValues[0]] = paramValues.Length > 1 ? paramValues[1] : string.Empty;
                    }
                    else
                    {
                        Logger.Warn("Skip parameter, key not defined.");
                    }
                }
            }

            return dictParams;
        }
    }
}

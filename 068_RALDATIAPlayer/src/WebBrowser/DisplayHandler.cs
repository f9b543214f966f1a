using System;
using System.Collections.Generic;
using System.Windows;
using CefSharp;
using CefSharp.Enums;
using CefSharp.Structs;
using RALDATIA.Common;
using NLog;
using LogSeverity = CefSharp.LogSeverity;

namespace RALDATIA.Player.WebBrowser
{
	/// <summary>
	/// Many CefSharp events are dispatched on CEF owned threads, if you need to update the UI or execute logic
	/// on a specific thread then you should use Control/Dispatcher/SynchronizationContext in your Handler method.
	/// Generally you should limit the amount of work you do	in Handler methods to avoid blocking/performance issues.
	/// If you require a callback on the DispatcherThread use the WPF specific IDisplayHandler implementation.
	///
	/// https://github.com/cefsharp/CefSharp/issues/4622
	/// </summary>
	public class DisplayHandler : IDisplayHandler
    {
		/// <summary>Needs log console messages.</summary>
		private readonly bool _logConsole;

		/// <summary>Needs call title changed action.</summary>
		private readonly Action<string> _onTitleChanged;

        /// <summary>Logger.</summary>
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>Constructor.</summary>
        /// <param name="onTitleChanged">Needs call title changed action.</param>
        public DisplayHandler(Action<string> onTitleChanged)
		{
			_onTitleChanged = onTitleChanged;
			var settings = new AppSettingsProvider();
			// Status and console messages are logged only when this setting is on; address and
			// title changes are always logged.
			_logConsole = settings.GetValueOrDefault("Player.LogConsole", false);
		}

		/// <summary>Called when the page url changes.</summary>
		/// <param name="browser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
		/// <param name="addressChangedArgs">Address changed event args.</param>
		public void OnAddressChanged(IWebBrowser browser, AddressChangedEventArgs addressChangedArgs)
        {
	        // Handler calls arrive on CEF threads; logging is queued to the WPF dispatcher through
	        // Invoke.
	        Invoke(() =>
	        {
		        _logger.Log(LogLevel.Info, $"{GetBrowserId(browser)} Address changed: {addressChangedArgs.Address}");
	        });
        }

        /// <summary>Called automatically resize.</summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
        /// <param name="newSize">Browser size.</param>
        /// <returns>True if auto resize is enabled, false otherwise..</returns>
        public bool OnAutoResize(IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.Structs.Size newSize)
        {
            return false;
        }

        /// <summary>Called when the page title changes.</summary>
        /// <param name="browser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="titleChangedArgs">Title changed event args.</param>
        public void OnTitleChanged(IWebBrowser browser, TitleChangedEventArgs titleChangedArgs)
        {
	        Invoke(() =>
	        {
		        _logger.Log(LogLevel.Info, $"{GetBrowserId(browser)} Title changed: {titleChangedArgs.Title}");
	        });
	        // The title callback runs directly on the calling CEF thread, not through the
	        // dispatcher, so the callback must marshal any UI work itself.
	        _onTitleChanged?.Invoke(titleChangedArgs.Title);
        }

        /// <summary>Called when the page icon changes.</summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
        /// <param name="urls">Icons urls.</param>
        public void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls) { }

        /// <summary>Called on Fullscreen Mode Change.</summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
        /// <param name="fullscreen">Fullscreen flag.</param>
        public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen) { }

        /// <summary>Called on Loading Progress Change.</summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
        /// <param name="progress">Set to a value between 0.0 and 100.0 to indicate a determinate progress bar. Otherwise, 
        /// an indeterminate progress bar will be displayed.</param>
        public void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress) { }

        /// <summary>Called when the overall page loading progress has progressed.</summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="text">Changed text - cannot be null.</param>
        /// <returns>Return true if the text fits else false. If the text doesn't fit then an alternate, shorter version of the,
        /// text will be sent (e.g. "The text t...").</returns>
        public bool OnTooltipChanged(IWebBrowser chromiumWebBrowser, ref string text)
        {
            return false;
        }

        /// <summary>Called when the browser status message changes.</summary>
        /// <param name="browser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="statusMessageArgs">Status message event args.</param>
        public void OnStatusMessage(IWebBrowser browser, StatusMessageEventArgs statusMessageArgs)
        {
	        if (_logConsole && !string.IsNullOrEmpty(statusMessageArgs.Value))
	        {
		        Invoke(() =>
		        {
			        _logger.Log(LogLevel.Info, $"{GetBrowserId(browser)} StatusMessage: {statusMessageArgs.Value}");
		        });
	        }
        }

        /// <summary>Called to display a console message.</summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
        /// <param name="consoleMessageArgs">Console message event args.</param>
        /// <returns>Return true to cancel the default popup menu and handle context menu commands manually. Default is false.</returns>
        public bool OnConsoleMessage(IWebBrowser browser, ConsoleMessageEventArgs consoleMessageArgs)
        {
            if (_logConsole)
            {
	            Invoke(() =>
	            {
		            _logger.Log(Map(consoleMessageArgs.Level), $"{GetBrowserId(browser)} ConsoleMessage: Source: {consoleMessageArgs.Source}. Line: {consoleMessageArgs.Line}. Message: {consoleMessageArgs.Message}");
	            });
            }
            // Returning false lets the console message keep its default handling.
            return false;
        }

		/// <summary>Map log level.</summary>
		/// <param name="logSeverity">Received log level.</param>
		/// <returns>Equal log level.</returns>
        private LogLevel Map(LogSeverity logSeverity)
        {
	        switch (logSeverity)
	        {
				case LogSeverity.Info:
					return LogLevel.Info;
				case LogSeverity.Warning:
					return LogLevel.Warn;
				case LogSeverity.Error:
					return LogLevel.Error;
				case LogSeverity.Fatal:
					return LogLevel.Fatal;
				case LogSeverity.Debug:
					// CEF Debug maps to NLog Trace, one level lower than a direct name match would
					// suggest.
					return LogLevel.Trace;
				default:
					// Unlisted severities, such as Default or Verbose, are logged as Info.
					return LogLevel.Info;
			}
        }

		/// <summary>Invoke action.</summary>
		/// <param name="action">Current action.</param>
		private void Invoke(Action action)
		{
			// BeginInvoke queues the work without waiting, so CEF threads never block on the UI
			// thread; failures are logged rather than thrown on the dispatcher.
			Application.Current.Dispatcher.BeginInvoke((Action)(() =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					_logger.Error(ex, "Error process browser data. Message: " + ex.Message);
				}
			}));
		}

		/// <summary>True if the cursor changes.</summary>
		/// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
		/// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
		/// <param name="cursor">Cursor id.</param>
		/// <param name="type">Cursor type.</param>
		/// <param name="customCursorInfo">Custom cursor.</param>
		/// <returns>Return true to set Handled to true so that the platform default handler is not ignored.</returns>
		public bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, CursorType type, CursorInfo customCursorInfo)
        {
            return false;
        }

		/// <summary>Get browser id.</summary>
		/// <param name="chromiumWebBrowser">Target browser.</param>
		/// <returns>Browser id.</returns>
        private int GetBrowserId(IWebBrowser chromiumWebBrowser)
        {
	        // Browsers that are not FWChromiumWebBrowser are logged with id -1.
	        return (chromiumWebBrowser as FWChromiumWebBrowser)?.InstanceId ?? -1;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using CefSharp;
using CefSharp.WinForms.Internals;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.WINAPI;
using NLog;

#pragma warning disable CA1416

namespace RALDATIA.Player.WebBrowser
{
    /// <summary>
    /// IFocusHandler - This interface is called when the browser component is requesting or losing focus.
    /// </summary>
    public class FocusHandler : DefaultFocusHandler
    {
        /// <summary>Logger.</summary>
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>Keyboard controller.</summary>
        private readonly IVirtualKeyboardService _virtualKeyboardService;

        /// <summary>Datetimes of got focus action.</summary>
        private readonly List<DateTime> _gotFocusDateTimes = new List<DateTime>();

        /// <summary>Focus storm blocking time.</summary>
        private DateTime _focusStormUntil = DateTime.MinValue;

        /// <summary>Counter of page focus requests cancelled by OnSetFocus for summarized logging.</summary>
        private int _cancelledFocusRequests;

        /// <summary>Last time cancelled page focus requests were reported to log.</summary>
        private DateTime _lastCancelledFocusLog = DateTime.MinValue;

        /// <summary>Interval of cancelled page focus request reports. OnSetFocus can be called dozens of times per second during a focus storm.</summary>
        private static readonly TimeSpan CancelledFocusLogInterval = TimeSpan.FromSeconds(5);

        /// <summary>Constructor.</summary>
        /// <param name="virtualKeyboardService">Keyboard controller.</param>
        public FocusHandler(IVirtualKeyboardService virtualKeyboardService)
        {
            _virtualKeyboardService = virtualKeyboardService;
        }

		/// <summary>Called when the browser component is requesting focus.</summary>
		/// <param name="browser">Browser.</param>
		/// <param name="source">Focus source.</param>
		/// <returns>Return false to allow focus. This will be true when the browser is initially created. Return true to cancel focus.</returns>
		public override bool OnSetFocus(IWebBrowser webBrowser, IBrowser browser, CefFocusSource source)
        {
            // Only system-originated focus requests are filtered; navigation focus always goes to
            // the default handler.
            if (source == CefFocusSource.FocusSourceSystem)
            {
                var reason = GetSystemFocusCancelReason(browser);
                if (reason != null)
                {
                    LogCancelledFocusRequest(webBrowser, reason);
                    return true;
                }
            }

            // Once a focus request passes the filter, the base handler decides whether focus is
            // granted.
            return base.OnSetFocus(webBrowser, browser, source);
        }

		/// <summary>Called when the browser component has recieved focus.</summary>
		/// <param name="chromiumWebBrowser">The ChromiumWebBrowser control hosting this IWebBrowser.</param>
		/// <param name="browser">The IBrowser instance, can be used to retrieve the MainFrame and perform other actions.</param>
		public override void OnGotFocus(IWebBrowser webBrowser, IBrowser browser)
        {
            // Rate limiting suppresses only the keyboard notification; the host still receives
            // focus below.
            if (KeyboardNotificationAllowed())
            {
                _logger.Debug($"{GetBrowserId(webBrowser)} Got focus.");
                _virtualKeyboardService.FocusChanged(GetBrowserId(webBrowser));
            }
            
            IBrowserHost host = null;
            try
            {
                // Each step checks disposal, because focus events can arrive while the browser is
                // closing.
                if (!browser.IsDisposed)
                {
                    host = browser.GetHost();
                }
                
                if (host != null && !host.IsDisposed)
                {
                    host.SetFocus(true);
                }
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Error process OnGotFocus. Message: " + ex.Message);
            }
            
            try
            {
	            if (!webBrowser.IsDisposed && !browser.IsDisposed)
	            {
		            base.OnGotFocus(webBrowser, browser);
	            }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error base process OnGotFocus. Message: " + ex.Message);
            }
        }

        /// <summary>Focus storm flag.</summary>
        private bool IsFocusStorm
        {
            get => DateTime.Now < _focusStormUntil;
        }

        /// <summary>Is keyboard notifications allowed at this time? Focus storm? Too much requests?.</summary>
        /// <returns>True if allowed, false otherwise.</returns>
        private bool KeyboardNotificationAllowed()
        {
	        if (IsFocusStorm)
	        {
		        return false;
	        }

	        // Clear old datetimes.
	        var minDateTime = DateTime.Now.AddSeconds(-5);
	        // The list keeps only the last five seconds of focus events, so the count below is a
	        // sliding-window rate.
	        var garbage = _gotFocusDateTimes.Where(x => x < minDateTime).ToArray();
	        foreach (var item in garbage)
	        {
		        _gotFocusDateTimes.Remove(item);
	        }

	        _gotFocusDateTimes.Add(DateTime.Now);
			// An eleventh event within five seconds starts a one-minute storm, during which both
			// keyboard notifications and system focus requests are refused.
			if (_gotFocusDateTimes.Count > 10)
			{
				_logger.Warn("Too much OnGotFocus commands. Block keyboard notifications and page focus requests for 1 minute.");
				// Focus storm start. Block keyboard notification for 1 minute.
				_focusStormUntil = DateTime.Now.AddMinutes(1);
                return false;
			}

            return true;
        }

        /// <summary>Check if a system focus request should be cancelled because the browser's top-level window is not in the foreground or because a storm of requests was detected.</summary>
        /// <param name="browser">Browser that requests focus.</param>
        /// <returns>Null if the request should be processed; otherwise - a short reason why it should be cancelled.</returns>
        private string GetSystemFocusCancelReason(IBrowser browser)
        {
            if (IsFocusStorm)
            {
                return "focus storm";
            }

            try
            {
                if (browser.IsDisposed)
                {
                    // A disposed browser or a missing window handle cannot be judged, so the
                    // request falls through to the default handler.
                    return null;
                }

                var windowHandle = browser.GetHost().GetWindowHandle();
                if (windowHandle == IntPtr.Zero)
                {
                    return null;
                }

                var rootWindow = User32.GetAncestor(windowHandle, GetAncestorFlags.GetRoot);
                var foregroundWindow = User32.GetForegroundWindow();
                // Focus is refused only when the top-level window is known and is not the
                // foreground window; a zero root allows the request.
                return rootWindow != IntPtr.Zero && rootWindow != foregroundWindow ? "window is not foreground" : null;
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Error check OnSetFocus. Message: " + ex.Message);
                // If the check throws, the request is allowed rather than refused.
                return null;
            }
        }

        /// <summary>Write cancelled page focus request to log at most once per interval.</summary>
        /// <param name="webBrowser">Browser that requested focus.</param>
        /// <param name="reason">Why the request is cancelled.</param>
        private void LogCancelledFocusRequest(IWebBrowser webBrowser, string reason)
        {
            // Every refused request is counted, but at most one log line is written per five
            // seconds, reporting the count since the previous report.
            _cancelledFocusRequests++;
            if (DateTime.Now - _lastCancelledFocusLog < CancelledFocusLogInterval)
            {
                return;
            }

            _logger.Debug($"{GetBrowserId(webBrowser)} Page focus request cancelled: {reason}. Cancelled since last report: {_cancelledFocusRequests}.");
            _lastCancelledFocusLog = DateTime.Now;
            _cancelledFocusRequests = 0;
        }

		/// <summary>Get browser id.</summary>
		/// <param name="chromiumWebBrowser">Target browser.</param>
		/// <returns>Browser id.</returns>
        private int GetBrowserId(IWebBrowser chromiumWebBrowser)
        {
            return (chromiumWebBrowser as FWChromiumWebBrowser)?.InstanceId ?? -1;
        }
    }
}

/*
 * Hosts Chromium inside WinForms and turns double clicks in the page into WPF MouseDown events on
 * a WPF element registered under the browser's InstanceId. Each time the native handle is created,
 * a background loop polls every 10 ms until the Chrome widget child window exists, then attaches
 * an interceptor to its messages. A native double click, or two pointer-up messages within the
 * system double-click time, queues a synthetic MouseDown onto the WPF dispatcher for the
 * registered element. The element map is static and shared by all instances, so SetEventSource
 * must run before clicks can be forwarded, and RemoveEventSource ends forwarding.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using CefSharp.WinForms;
using RALDATIA.WINAPI;
using NLog;

namespace RALDATIA.Player.WebBrowser
{
    public class FWChromiumWebBrowser : ChromiumWebBrowser
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();


        public FWChromiumWebBrowser(string address, CefSharp.IRequestContext requestContext = null)
            : base(address, requestContext)
        {
            // Ids come from a static counter, so instances get 0, 1, 2 and so on in construction
            // order; they are the keys of EventSource.
            InstanceId = _nextId++;
        }

        /// <summary>
        /// Maps InstanceId to the WPF element that receives synthesized MouseDown events; shared by
        /// every browser instance.
        /// </summary>
        private static readonly Dictionary<int, FrameworkElement> EventSource =
            new Dictionary<int, FrameworkElement>();

        private static int _nextId = 0;
        public int InstanceId { get; }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the id is already registered, so an id must
        /// be removed before it is registered again.
        /// </summary>
        public static void SetEventSource(int instanceId, FrameworkElement control)
        {
            EventSource.Add(instanceId, control);
        }

        /// <summary>
        /// Removing an id that is not registered does nothing.
        /// </summary>
        public static void RemoveEventSource(int instanceId)
        {
            EventSource.Remove(instanceId);
        }

        /// <summary>
        /// When switching html beetween pages ex.first.html to second.html someone start closing handle, so we need to setup interception every time.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            _logger.Log(LogLevel.Trace, $"{InstanceId} handle created.");
            base.OnHandleCreated(e);
            // Runs after base.OnHandleCreated so that Handle is valid when the polling loop reads
            // it.
            SetupMessageInterceptor();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            _logger.Log(LogLevel.Trace, $"{InstanceId} handle destroyed.");
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Passed as the timestamp argument of the synthesized MouseButtonEventArgs.
        /// </summary>
        public const int MouseClickIdEventId = 3129100;
        /// <summary>
        /// Message time of the first pointer-up of a possible double tap; 0 means no pending first
        /// tap.
        /// </summary>
        private long _dwLastClickTime;

        
        private ChromeWidgetMessageInterceptor _messageInterceptor;
        
        private void SetupMessageInterceptor()
        {
            // On re-entry, for example after WM_DESTROY, the old interceptor is released before
            // polling starts for the new widget window.
            if (_messageInterceptor != null)
            {
                // Release the existing _messageInterceptor so that we can create a new one.
                _messageInterceptor.ReleaseHandle();
                _messageInterceptor = null;
            }

            Task.Factory.StartNew(async () =>
            {
                try
                {
                    while (true)
                    {
                        var browserHandle = IntPtr.Zero;
                        // The loop runs off the UI thread, so Handle is read through Invoke on the
                        // control's thread.
                        Invoke(new Action(() => { browserHandle = Handle; }));

                        var chromeWidgetHostHandle = IntPtr.Zero;

                        // Until Chromium has created its widget window this fails, and the loop
                        // waits 10 ms and tries again; once it succeeds the loop breaks.
                        if (ChromeWidgetHandleFinder.TryFindHandle(browserHandle,
                            out chromeWidgetHostHandle))
                        {
                            _messageInterceptor = new ChromeWidgetMessageInterceptor(this, chromeWidgetHostHandle,
                                message =>
                                {
                                    // Messages whose extra info equals the tag given to
                                    // mouse_event further down came from this code's own cursor
                                    // move and are skipped, so they are not counted as new clicks.
                                    UIntPtr tagExtraInfo = new UIntPtr(112233);
                                    UIntPtr extraInfo = User32.GetMessageExtraInfo();
                                    if (tagExtraInfo == extraInfo)
                                    {
                                        return;
                                    }

                                    // The widget window being destroyed means a new one will
                                    // appear, so interception is set up again from scratch.
                                    if (message.Msg == 0x0002) //WM_DESTROY
                                    {
                                        SetupMessageInterceptor();
                                        return;
                                    }

                                    if (message.Msg == 0x0203) //WM_LBUTTONDBLCLK
                                    { 
                                        System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)RaiseMouseDownOnEventSource);
                                    }
                                    else if (message.Msg == 0x0246) //WM_POINTERUP
                                    { 
                                        IntPtr lParamVal = message.LParam;
                                        // Example: with a 500 ms double-click time, a first
                                        // pointer-up at 10000 is stored; a second at 10300 passes
                                        // because 10000 + 500 > 10300.
                                        long dwMsgTime = User32.GetMessageTime();
                                        if (_dwLastClickTime + User32.GetDoubleClickTime() > dwMsgTime)
                                        {
                                            // X and Y are the low and high 16-bit words of lParam,
                                            // sign-extended through short.
                                            int newX = (short)lParamVal;
                                            int newY = (short)((uint)lParamVal >> 16);
                                            var scaleFactor = 96d / DeviceDpi;
                                            // Maps the DPI-scaled point onto the 0 to 65535
                                            // absolute range of mouse_event. Example: a
                                            // 1920-pixel-wide screen at 96 DPI with x = 960 gives
                                            // 65536 / 1920 * 1 * 960 - 1 = 32767.
                                            newX = (int)(65536d / Screen.FromHandle(browserHandle).Bounds.Width * scaleFactor * newX - 1);
                                            newY = (int)(65536d / Screen.FromHandle(browserHandle).Bounds.Height * scaleFactor * newY - 1);
                                            User32.mouse_event(User32.MouseFlags.ABSOLUTE | User32.MouseFlags.MOVE, newX, newY, 0, tagExtraInfo);

                                            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)RaiseMouseDownOnEventSource);
                                            // Resetting to 0 makes a third tap start a new pair
                                            // instead of completing another double tap.
                                            _dwLastClickTime = 0;
                                        }
                                        else
                                        { 
                                            _dwLastClickTime = dwMsgTime;
                                        }
                                    }
                                });

                            break;
                        }

                        await Task.Delay(10);
                    }
                }
                catch
                {
                    // ignored
                }
            });
        }

       
            

        /// <summary>
        /// Runs on the WPF dispatcher; without a registered element for this InstanceId it does
        /// nothing.
        /// </summary>
        private void RaiseMouseDownOnEventSource()
        {
            if (!EventSource.TryGetValue(InstanceId, out var eventSource))
            {
                return;
            }

            var inputManager = InputManager.Current;
            var mouseButtonEventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, MouseClickIdEventId, MouseButton.Left)
            {
                RoutedEvent = UIElement.MouseDownEvent,
                Source = eventSource,
                Handled = true
            };

            // Handled is already true, so the event is routed from the element while being marked
            // as handled.
            inputManager.ProcessInput(mouseButtonEventArgs);
        }
    }
}

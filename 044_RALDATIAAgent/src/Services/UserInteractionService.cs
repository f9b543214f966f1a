/*
 * Tracks user activity once StartWatch runs. A WPF pre-process input hook raises MouseClick with
 * the cursor's screen position for qualifying mouse button events. A background loop polls the
 * system last-input time every half second and calls INotificationManager.UserInteraction when
 * input happened within that interval. StopWatch cancels the loop and removes the hook, so it
 * needs StartWatch to have run first.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.WINAPI;

namespace RALDATIA.Agent.Services
{
    public class UserInteractionService : IUserInteractionService
    {
        #region Private fields
        private readonly INotificationManager _notificationManager;
        /// <summary>
        /// Created by StartWatch and cancelled and disposed by StopWatch; the monitor loop checks
        /// it on each pass.
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        #endregion

        #region Public events
        public event EventHandler<MouseInteractionArgs> MouseClick;
        #endregion

        #region Public methods
        public UserInteractionService(INotificationManager notificationManager)
        {
            _notificationManager = notificationManager;
        }

        public void StartWatch()
        {
            InputManager.Current.PreProcessInput += OnPreProcessInput;
            _cancellationToken = new CancellationTokenSource();
            _ = Task.Run(InactivityMonitor);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A click counts only if the input device's type name, lowercased, contains "keyboard" or
        /// "mouse", the input is a MouseButtonEventArgs, and it is a double click (ClickCount of 2
        /// or more) or has one exact Timestamp value.
        /// </summary>
        private void OnPreProcessInput(object sender, ProcessInputEventArgs e)
        {
            var isClick = false;
            var device = e.StagingItem.Input.Device?.GetType().FullName?.ToLower() ?? string.Empty;
            if (new[] { "keyboard", "mouse" }.Any(i => device.IndexOf(i, StringComparison.Ordinal) >= 0) && 
                e.StagingItem.Input is MouseButtonEventArgs mouseEventArgs && 
                (mouseEventArgs.ClickCount >= 2 || mouseEventArgs.Timestamp == 3129100))
            {
                isClick = true;
            }

            if (!isClick)
            {
                return;
            }
            
            var pt = default(POINT);
            // The position comes from Win32 GetCursorPos in screen pixels rather than from the WPF
            // event arguments.
            User32.GetCursorPos(ref pt);
            MouseClick?.Invoke(this, new MouseInteractionArgs(pt.x, pt.y, true));
        }

        private async Task InactivityMonitor()
        {
            var inActTimeout = TimeSpan.FromSeconds(0.5);
            while (!_cancellationToken.IsCancellationRequested)
            {                
                var lst = GetUserInteractionInfo();
                // With idle 300 ms, below the 0.5 s interval, the manager is notified; with idle 2
                // s it is not. The loop then waits another half second.
                if (lst.IdleTime < inActTimeout)
                {
                    await _notificationManager.UserInteraction();
                }
                
                await Task.Delay(inActTimeout);
            }            
        }

        public UserInteractionInfo GetUserInteractionInfo()
        {
            // Both values are int tick counts in milliseconds, so the unchecked subtraction stays
            // correct when the tick counter wraps. Example: tick 10000 and last input 9700 give
            // 300 ms idle. If GetLastInputInfo fails, idle stays 0 and LastInputTime is now.
            var systemTickTime = Environment.TickCount;
            var inActTime = 0;
            var lastInputInfo = new User32.LASTINPUTINFO();
            lastInputInfo.cbSize = Marshal.SizeOf(lastInputInfo);
            lastInputInfo.dwTime = 0;
            if (User32.GetLastInputInfo(ref lastInputInfo))
            {
                int lastInputTick = (int)lastInputInfo.dwTime;
                inActTime = systemTickTime - lastInputTick;                
            }
            var res = new UserInteractionInfo
            {
                LastInputTime = DateTime.Now.AddMilliseconds(-1 * inActTime),
                IdleTime = new TimeSpan(0, 0, 0, 0, inActTime)
            };
            return res;
        }

        public void StopWatch()
        {
            _cancellationToken.Cancel();
            _cancellationToken.Dispose();
            InputManager.Current.PreProcessInput -= OnPreProcessInput;
        }
        #endregion
    }
}

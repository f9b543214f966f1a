/*
 * Drives the crash dialog shown for an exception, then restarts or ends the process. The
 * constructor builds the view, fills ErrorInfo from the whole inner-exception chain, and starts a
 * half-second timer. The timer counts down on the reopen button and reopens on its own once
 * AutoCloseTimeOut seconds have passed since construction. Both reopen paths go through
 * OnSendAndReopen: it tries to send an error report, records a clean-stopped state on success,
 * shuts the application down and launches a delayed relaunch through cmd.exe. Interacting without
 * the D key held stops the countdown, and closing the view exits with code 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Views;
using RALDATIA.Common.Resources;
using Localization = RALDATIA.Common.Resources.Localization;
using RALDATIA.UI.Common;
using Microsoft.Extensions.Logging;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace RALDATIA.Agent.ViewModels
{
    public class ExceptionViewModel : ViewModelBase
    {
        /// <summary>
        /// In seconds, measured from _occurredDateTime, which is captured when the view model is
        /// built.
        /// </summary>
        private const int AutoCloseTimeOut = 5;
        private readonly ExceptionView _view;
        private readonly IDeviceManagementClient _deviceManagementClient;
        private readonly DispatcherTimer _closeTimer = new DispatcherTimer();
        private string _errorInfo;
        private readonly Exception _exception;
        /// <summary>
        /// Sent as the report's OccurredDate and also used as the start of the auto-reopen
        /// countdown.
        /// </summary>
        private readonly DateTime _occurredDateTime = DateTime.UtcNow;
        private string _userMessage;
        private string _reopenButtonText;
        private bool _expIsExpanded;

        public ExceptionViewModel(Exception ex, IDeviceManagementClient deviceManagementClient, IDeviceInfoProvider deviceInfoProvider)
        {
            ReopenButtonText = Localization.ButtonReopen;
            _deviceManagementClient = deviceManagementClient;
            // Read once here. When true, SendAndReopenCommand is disabled.
            ReportCannotBeSend = !deviceInfoProvider.CanCommunicateToPlatform;
            _view = new ExceptionView();
            // However the dialog closes, the process ends with exit code 1.
            _view.Closed += (x, y) => Environment.Exit(1);
            _view.DataContext = this;
            _exception = ex;
            ErrorInfo = GetErrorText(ex);
            CloseCommand = new DelegateCommand(ExecuteCloseApp);
            ReopenCommand = new DelegateCommand(OnReopen);
            SendAndReopenCommand = new DelegateCommand(OnSendAndReopen, SendAndReopenCanExecute);
            InteractionCommand = new DelegateCommand(InteractionCommandExecute);
            _closeTimer.Interval = TimeSpan.FromMilliseconds(500);
            _closeTimer.Tick += OnCloseTimerTick;
            _closeTimer.Start();
        }

        public ICommand CloseCommand { get; set; }

        public ICommand ReopenCommand { get; set; }

        public ICommand SendAndReopenCommand { get; set; }

        public ICommand InteractionCommand { get; set; }

        public string ReopenButtonText
        {
            get => _reopenButtonText;
            set => SetProperty(ref _reopenButtonText, value);
        }

        public string ErrorInfo
        {
            get => _errorInfo;
            set => SetProperty(ref _errorInfo, value);
        }

        public bool ExpIsExpanded
        {
            get => _expIsExpanded;
            set 
            { 
                // Resizes the window whenever the expander state changes: 650 expanded, 465
                // collapsed.
                SetProperty(ref _expIsExpanded, value, delegate { _view.Height = value ? 650 : 465; });
            } 
        }

        public string UserMessage
        {
            get => _userMessage;
            set => SetProperty(ref _userMessage, value);
        }

        public bool ReportCannotBeSend { get; set; }

        private void ExecuteCloseApp(object ob)
        {
            Application.Current.Shutdown();
            Environment.Exit(1);
        }

        /// <summary>
        /// A plain reopen clears the user message and then takes the same send path, so a report is
        /// still attempted even when ReportCannotBeSend is true.
        /// </summary>
        private void OnReopen(object ob)
        {
            UserMessage = string.Empty;
            OnSendAndReopen(ob);
        }

        private void Reopen()
        {
            _closeTimer.Stop();
            // Null when the main module is unavailable. In that case no relaunch is started.
            var currentProcessName = Process.GetCurrentProcess().MainModule?.FileName;
            var exit = false;
            try
            {
                // If Shutdown throws, the process is exited explicitly after the relaunch has been
                // started.
                Application.Current.Shutdown();
            }
            catch
            {
                exit = true;
            }

            if (!string.IsNullOrEmpty(currentProcessName))
            {
                // choice waits 3 seconds and defaults to Y, which gives the shutting-down instance
                // time to end. START then launches the executable, with the empty quoted title
                // stopping the quoted path from being read as a window title.
                var startInfo = new ProcessStartInfo
                {
                    Arguments = "/C choice /C Y /N /D Y /T 3 & START \"\" \"" + currentProcessName + "\"",
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    FileName = "cmd.exe",
                    WorkingDirectory = Path.GetDirectoryName(currentProcessName) ?? string.Empty,
                    UseShellExecute = true,
                };
                Process.Start(startInfo);
            }

            if (exit)
            {
                Environment.Exit(1);
            }
        }

        private bool SendAndReopenCanExecute(object ob)
        {
            return !ReportCannotBeSend;
        }

        /// <summary>
        /// The timer is stopped first so a tick during the await cannot start a second reopen. Send
        /// failures are swallowed. CleanStopped is recorded only when the send succeeds, and Reopen
        /// runs in both cases.
        /// </summary>
        private async void OnSendAndReopen(object ob)
        {
            _closeTimer.Stop();
            using (BeginBusyScope())
            {
                try
                {
                    await _deviceManagementClient.SendErrorReport(new ErrorReportProperties
                    {
                        OccurredDate = _occurredDateTime,
                        UserMessage = UserMessage,
                        StackTrace = _exception.StackTrace,
                        ErrorMessage = _exception.Message,
                        AdditionalMessage = _errorInfo
                    });
                    AgentStateInRegistryHelper.SetState(AgentState.CleanStopped);
                }
                catch (Exception)
                {
                    // ignored
                }
                Reopen();
            }
        }

        public void Show()
        {
            // Blocks until the view closes, and closing exits the process.
            _view.ShowDialog();
        }

        private string GetErrorText(Exception ex)
        {
            // For an exception with one inner exception, the text is the header followed by two
            // separator blocks, outer first.
            var sb = new StringBuilder("Unknown error" + Environment.NewLine);
            while (ex != null)
            {
                sb.AppendLine("-----------------------------");
                sb.AppendLine("Exception Data: ");
                sb.Append("Message: ");
                sb.AppendLine(ex.Message);
                sb.Append("StackTrace: ");
                sb.AppendLine(ex.StackTrace);
                if (ex.TargetSite != null)
                {
                    sb.Append("TargetSite: ");
                    sb.AppendLine(ex.TargetSite.ToString());
                }

                ex = ex.InnerException;
            }

            return sb.ToString();
        }

        private void OnCloseTimerTick(object sender, EventArgs e)
        {
            // For example, 2.3 s after construction ts is 2.7 and the button shows the
            // ButtonReopen text plus 2. At 5.2 s ts is -0.2, so OnReopen runs, and it stops the
            // timer.
            var ts = AutoCloseTimeOut - (DateTime.UtcNow - _occurredDateTime).TotalSeconds;
            if (ts >= 0)
            {
                ReopenButtonText = Localization.ButtonReopen + " " + (int)ts;
            }
            else
            {
                OnReopen(null);
            }
        }

        private void InteractionCommandExecute(object obj)
        {
            // Interacting with D held leaves the countdown running. Any other interaction stops it
            // and drops the number from the button.
            var pressedKeyIsD = Keyboard.IsKeyDown(Key.D);
            if (!pressedKeyIsD)
            {
                ReopenButtonText = Localization.ButtonReopen;
                _closeTimer.Stop();
            }            
        }
    }
}

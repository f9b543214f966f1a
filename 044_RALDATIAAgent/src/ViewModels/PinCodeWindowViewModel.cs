/*
 * Drives a PIN-entry dialog. Keypad presses build a digit string, and a check command asks the
 * screen-lock service to validate it. An inactivity timer cancels the dialog after 10 seconds.
 * Each key press restarts the timer, and each path that closes the window stops the timer first. A
 * timeout closes the window through the Window property, so that property must be set before the
 * timer fires; the commands get their window as a parameter instead.
 */
using System;
using System.Windows.Input;
using System.Windows.Threading;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.Agent.ViewModels
{
    public class PinCodeWindowViewModel : ViewModelBase
    {
        private string _pinCode;

        private bool _showError;

        private readonly IScreenLockService _screenLockService;

        private readonly DispatcherTimer _closeTimer = new DispatcherTimer();

        /// <summary>
        /// Seconds of idleness before the dialog cancels itself.
        /// </summary>
        private const int InactivityTimeOut = 10;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PinCodeWindowViewModel(IScreenLockService activationService)
        {
            PinCode = string.Empty;
            _screenLockService = activationService;

            PinKeyPressedCommand = new DelegateCommand<string>(OnPinKeyPressed);
            CheckPinCodeCommand = new DelegateCommand<IWindow>(OnCheckPinCode);
            CancelCommand = new DelegateCommand<IWindow>(OnCancel);

            _closeTimer.Interval = TimeSpan.FromSeconds(InactivityTimeOut);
            _closeTimer.Tick += OnCloseTimerTick;

            // The countdown starts as soon as the view model is built, not when the window is
            // shown.
            OnUserActivity();
        }

        public IWindow Window { get; set; }

        public string PinCode
        {
            get { return _pinCode; }
            set { SetProperty(ref _pinCode, value); }
        }

        public bool ShowError
        {
            get => _showError;
            set => SetProperty(ref _showError, value);
        }

        public ICommand PinKeyPressedCommand { get; }
        public ICommand CheckPinCodeCommand { get; }
        public ICommand CancelCommand { get; }

        private void OnPinKeyPressed(string key)
        {
            ShowError = false;

            switch (key)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    PinCode += key;
                    break;
                case "C":
                    // C removes the last digit, so "123" becomes "12"; on an empty PIN it does
                    // nothing. Any key other than a digit or C only clears the error and restarts
                    // the timer.
                    PinCode = PinCode.Length > 0 ? PinCode[..^1] : PinCode;
                    break;
            }

            OnUserActivity();
        }

        private void OnCheckPinCode(IWindow window)
        {
            // An empty PIN is rejected without calling the service.
            if (string.IsNullOrEmpty(PinCode))
            {
                ShowError = true;
            }
            else if (_screenLockService.IsValidPincode(PinCode))
            {
                // Stopping first keeps a later tick from calling OnCancel after the dialog has
                // already returned true.
                _closeTimer.Stop();
                window.DialogResult = true;
                window.Close();
            }
            else
            {
                ShowError = true;
                _logger.Error($"Incorrect PIN was entered.");
            }
        }

        private void OnCancel(IWindow window)
        {
            _closeTimer.Stop();
            window.DialogResult = false;
            window.Close();
        }

        private void OnCloseTimerTick(object sender, EventArgs e)
        {
            OnCancel(Window);
        }

        private void OnUserActivity()
        {
            // Stop then Start resets the DispatcherTimer, so the full 10 seconds count again from
            // this moment.
            _closeTimer.Stop();
            _closeTimer.Start();
        }
    }
}

using System;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.UI.Common;

namespace RALDATIA.Player.UserInactivityTimeOut
{
    /// <summary>
    /// Counts TimeOut seconds down: OK gives Continue, the end of the count gives TimeOut, and a
    /// cancelled request closes the window as not answered.
    /// </summary>
    public class UserInactivityTimeOutViewModel : ObservableObject
    {
        private readonly Action<bool?> _close;
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private int _secondsLeft;

        public UserInactivityTimeOutViewModel(Action<bool?> close)
        {
            _close = close;
            OkCommand = new DelegateCommand(() => Finish(CloseAction.Continue, true));
            _timer.Tick += (_, _) =>
            {
                SecondsLeft--;
                if (SecondsLeft <= 0)
                {
                    Finish(CloseAction.TimeOut, true);
                }
            };
        }

        public ICommand OkCommand { get; }

        public CloseAction CloseAction { get; private set; } = CloseAction.NotShown;

        public int SecondsLeft
        {
            get => _secondsLeft;
            set => SetProperty(ref _secondsLeft, value);
        }

        public void Init(ShowUserInactivityWindowDto data, CancellationToken cancellationToken)
        {
            SecondsLeft = data.TimeOut;
            cancellationToken.Register(() => Finish(CloseAction.NotShown, false));
            _timer.Start();
        }

        private void Finish(CloseAction action, bool? result)
        {
            _timer.Stop();
            CloseAction = action;
            _close(result);
        }
    }
}

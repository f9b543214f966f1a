using RALDATIA.UI.Common;

namespace RALDATIA.Player.UserInactivityTimeOut
{
    /// <summary>
    /// Asks an idle user to confirm presence; closes with DialogResult true on OK or time-out.
    /// </summary>
    public partial class UserInactivityTimeOutWindow : IWindow
    {
        public UserInactivityTimeOutWindow()
        {
            InitializeComponent();
            ViewModel = new UserInactivityTimeOutViewModel(result => Dispatcher.Invoke(() => DialogResult = result));
            DataContext = ViewModel;
        }

        public UserInactivityTimeOutViewModel ViewModel { get; }

        public IWindow WindowOwner
        {
            get => (IWindow)Owner;
            set => Owner = (System.Windows.Window)value;
        }
    }
}

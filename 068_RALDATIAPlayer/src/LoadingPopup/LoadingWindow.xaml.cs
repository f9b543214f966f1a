using RALDATIA.UI.Common;

namespace RALDATIA.Player.LoadingPopup
{
    /// <summary>
    /// Shown over the player while something loads; disposing it closes it.
    /// </summary>
    public partial class LoadingWindow : IAutoCloseWindow
    {
        public LoadingWindow()
        {
            InitializeComponent();
        }

        public IWindow WindowOwner
        {
            get => (IWindow)Owner;
            set => Owner = (System.Windows.Window)value;
        }

        public void Dispose()
        {
            Dispatcher.Invoke(Close);
        }
    }
}

using System.Windows;
using RALDATIA.Player.ContentPlayer.ShowBoard;

namespace RALDATIA.Player.ContentPlayer
{
    /// <summary>
    /// Templates of the content players; a show board is told its size whenever it changes.
    /// </summary>
    public partial class PlayerTemplates
    {
        public PlayerTemplates()
        {
            InitializeComponent();
        }

        private void OnShowBoardSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is ShowBoardTypePlayer showBoard)
            {
                showBoard.Width = e.NewSize.Width;
                showBoard.Height = e.NewSize.Height;
                showBoard.OnSizeChangedCommand.Execute(null);
            }
        }
    }
}

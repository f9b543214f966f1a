using System;
using System.ComponentModel;
using System.Windows;
using RALDATIA.UI.Common;

namespace RALDATIA.Player
{
    /// <summary>
    /// Full-screen player window. Locked, it is maximised without border and keeps the foreground;
    /// unlocked, it is a normal window.
    /// </summary>
    public partial class PlayerWindow : IWindow, ILockableWindow
    {
        public PlayerWindow(PlayerViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            DataContext = viewModel;
            viewModel.SetPlayerWindow(this);
            Closing += OnClosing;
            Closed += OnClosed;
        }

        public PlayerViewModel ViewModel { get; }

        public bool IsClosed { get; private set; }

        public WindowState PlayerWindowState => WindowState;

        public IWindow WindowOwner
        {
            get => (IWindow)Owner;
            set => Owner = (Window)value;
        }

        public void LockWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowState = WindowState.Maximized;
            ViewModel.StartCheckForegroundApplicationTimer();
            ViewModel.StartPlayCallBack();
        }

        public void UnlockWindow()
        {
            ViewModel.StopCheckForegroundApplicationTimer();
            ViewModel.StopPlayerCallback();
            WindowStyle = WindowStyle.SingleBorderWindow;
            ResizeMode = ResizeMode.CanResize;
            WindowState = WindowState.Normal;
        }

        private void OnInteraction(object sender, RoutedEventArgs e)
        {
            ViewModel.InteractionCommand.Execute(null);
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            ViewModel.WindowClosingCommand.Execute(null);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            IsClosed = true;
            ViewModel.WindowClosedCommand.Execute(null);
        }
    }
}

/*
 * A taskbar window for external applications. Once its native handle exists, `WS_EX_NOACTIVATE` is
 * added to its extended style so that clicking it does not make it the foreground window. Unity
 * injects the view model through the `[Dependency]` property, and it becomes the `DataContext`.
 * The `IWindow` members forward to the WPF `Window`.
 */
using RALDATIA.UI.Common;
using RALDATIA.WINAPI;
using System;
using System.Windows;
using System.Windows.Interop;
using Unity;
using WindowStyles = RALDATIA.WINAPI.WindowStyles;

namespace RALDATIA.Player.ExternalApplicationsTaskBar
{
    /// <summary>
    /// Логика взаимодействия для ExternalApplicationsTaskBar.xaml
    /// </summary>
    public partial class ExternalApplicationsTaskBar : IWindow
    {
        private ExternalApplicationsTaskBarViewModel _viewModel;

        public ExternalApplicationsTaskBar()
        {
            InitializeComponent();
            // `SourceInitialized` is the first point where the window has a native handle, and it
            // comes before the window is shown.
            SourceInitialized += OnSourceInitialized;
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            WindowInteropHelper helper = new(this);
            IntPtr hWnd = helper.Handle;

            // The existing extended style is read and the flag is OR-ed in, so the other bits are
            // kept.
            unchecked
            {
                IntPtr curWindowStyle = User32.GetWindowLong(hWnd, WindowLong.GWL_EXSTYLE);
                User32.SetWindowLong(hWnd, WindowLong.GWL_EXSTYLE, curWindowStyle | (int)WindowStyles.WS_EX_NOACTIVATE);
            }
        }

        /// <summary>
        /// Unity sets this after construction when the window is resolved through the container.
        /// The setter keeps the field and the `DataContext` in step.
        /// </summary>
        [Dependency]
        public ExternalApplicationsTaskBarViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                DataContext = value;
                _viewModel = value;
            }
        }

        /// <summary>
        /// Unlike the embedded browser window, changing the owner attaches no handlers here.
        /// </summary>
        public IWindow WindowOwner
        {
            get => (IWindow)Owner;
            set => Owner = (Window)value;
        }

        #region Implementation of IWindow

        void IWindow.Close()
        {
            Close();
        }

        bool? IWindow.DialogResult { get => DialogResult; set => DialogResult = value; }

        bool? IWindow.ShowDialog()
        {
            return ShowDialog();
        }

        void IWindow.Show()
        {
            Show();
        }

        bool IWindow.Activate()
        {
            return Activate();
        }

        string IWindow.Title { get => Title; set => Title = value; }

        Point IWindow.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }

        double IWindow.ActualHeight => ActualHeight;

        double IWindow.ActualWidth => ActualWidth;

        double IWindow.Width => Width;

        double IWindow.Height => Height;

        double IWindow.Top => Top;

        double IWindow.Left => Left;

        event EventHandler IWindow.LocationChanged
        {
            add => LocationChanged += value;
            remove => LocationChanged -= value;
        }

        event EventHandler IWindow.StateChanged
        {
            add => StateChanged += value;
            remove => StateChanged -= value;
        }

        event SizeChangedEventHandler IWindow.SizeChanged
        {
            add => SizeChanged += value;
            remove => SizeChanged -= value;
        }

        event EventHandler IWindow.Closed
        {
            add => Closed += value;
            remove => Closed -= value;
        }

        event RoutedEventHandler IWindow.Loaded
        {
            add => Loaded += value;
            remove => Loaded -= value;
        }
        #endregion
    }
}

/*
 * A WPF window that shows one embedded browser and keeps it placed over a host control in its
 * owner window. Assigning `ViewModel` links window and view model in both directions and listens
 * for changes to `Top` and `Left`. `Initialize` sets the owner and the host-control getter. From
 * then on, a move or state change of the owner, a `Top`/`Left` change in the view model, or a late
 * load of the host control all recompute the position: the control's top-left screen point plus
 * the view-model offset. `Shutdown` detaches these handlers, and the `IWindow` members forward to
 * `Window`.
 */
using RALDATIA.Agent.Shared.Extensions;
using RALDATIA.Common.Extensions;
using RALDATIA.UI.Common;
using NLog;
using System;
using System.ComponentModel;
using System.Windows;
using Size = System.Windows.Size;

namespace RALDATIA.Player.EmbeddedBrowser
{
    /// <summary>
    /// Логика взаимодействия для EmbeddedBrowserWindow.xaml
    /// </summary>
    public partial class EmbeddedBrowserWindow : IWindow
    {
        /// <summary>
        /// Cached from `_hostControlGetter` on the first placement. `Shutdown` uses it to remove a
        /// pending `Loaded` handler.
        /// </summary>
        private FrameworkElement _hostControl;
        private Func<FrameworkElement> _hostControlGetter;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public EmbeddedBrowserWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects a non-null value. The order is: `DataContext`, then the back-reference (which
        /// starts the URL load), then the `PropertyChanged` hook.
        /// </summary>
        public EmbeddedBrowserViewModel ViewModel
        {
            get => (EmbeddedBrowserViewModel)DataContext;

            set
            {
                DataContext = value;

                value.EmbeddedBrowserWindow = this;
                value.PropertyChanged += OnDataContextPropertyChanged;
            }
        }

        /// <summary>
        /// With a null owner, the `WindowOwner` setter returns early, because `Owner` is already
        /// null. The explicit call here places the window using view-model coordinates anyway. With
        /// a non-null owner, the setter does the placement.
        /// </summary>
        public void Initialize(IWindow windowOwner, Func<FrameworkElement> rootControlGetter)
        {
            _hostControlGetter = rootControlGetter;
            WindowOwner = windowOwner;

            if (windowOwner == null)
                OwnerWindowLocationChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Mirrors every subscription made by the `ViewModel` setter, the `WindowOwner` setter and
        /// `OwnerWindowLocationChanged`.
        /// </summary>
        public void Shutdown()
        {
            if (ViewModel != null)
                ViewModel.PropertyChanged -= OnDataContextPropertyChanged;

            if(Owner != null)
            {
                Owner.LocationChanged -= OwnerWindowLocationChanged;
                Owner.StateChanged -= OwnerWindowLocationChanged;
            }

            if (_hostControl != null)
                _hostControl.Loaded -= OnHostControlLoaded;
        }

        /// <summary>
        /// The value must be a `Window`. Handlers move from the old owner to the new one, so only
        /// the current owner drives placement.
        /// </summary>
        public IWindow WindowOwner
        {
            get => (IWindow)Owner;
            set
            {
                if (Owner == value) 
                    return;

                if(Owner != null)
                {
                    Owner.LocationChanged -= OwnerWindowLocationChanged;
                    Owner.StateChanged -= OwnerWindowLocationChanged;
                }

                Owner = (Window)value;

                if (Owner != null)
                {
                    Owner.LocationChanged += OwnerWindowLocationChanged;
                    Owner.StateChanged += OwnerWindowLocationChanged;
                }

                OwnerWindowLocationChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Example: host control at screen (100, 50) and view model Left 20, Top 10 give window
        /// Left 120, Top 60. If the control isn't loaded yet, placement waits for its `Loaded`
        /// event. If `PointToScreen` fails, the offset is applied from (0, 0). With no host
        /// control, the view-model values are used as screen coordinates.
        /// </summary>
        private void OwnerWindowLocationChanged(object sender, EventArgs e)
        {
            if (_hostControl == null && _hostControlGetter != null)
                _hostControl = _hostControlGetter.Invoke();

            if (_hostControl != null)
            {
                if (!_hostControl.IsLoaded)
                {
                    _hostControl.Loaded += OnHostControlLoaded;
                    return;
                }

                Point controlPosition = new Point(0d, 0d);
                try
                {
                    controlPosition = _hostControl.PointToScreen(controlPosition);
                }
                catch (Exception ex)
                {
                    _logger.Warn(ex);
                }

                Top = controlPosition.Y + ViewModel.Top;
                Left = controlPosition.X + ViewModel.Left;
            }
            else
            {
                Top = ViewModel.Top;
                Left = ViewModel.Left;
            }
        }
        /// <summary>
        /// Places the window once the control is loaded, then detaches so later loads don't
        /// reposition it.
        /// </summary>
        private void OnHostControlLoaded(object sender, EventArgs e)
        {
            OwnerWindowLocationChanged(this, EventArgs.Empty);
            _hostControl.Loaded -= OnHostControlLoaded;
        }

        /// <summary>
        /// Only `Top` and `Left` matter here, because the view model writes `Width` and `Height`
        /// onto the window itself.
        /// </summary>
        private void OnDataContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.In(nameof(ViewModel.Top), nameof(ViewModel.Left)))
                OwnerWindowLocationChanged(this, EventArgs.Empty);
        }

        #region Implementation of IWindow

        /// <summary>
        /// The explicit `IWindow` members below only forward to the matching `Window` members and
        /// events.
        /// </summary>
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

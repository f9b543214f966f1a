/*
 * WPF code-behind for the activation window. Unity sets its view model through property injection,
 * and the value is stored as the window's DataContext so XAML bindings resolve against it. The
 * window implements IWindow by forwarding each explicit interface member to the matching WPF
 * Window member. Code that holds only an IWindow can therefore show, close, position and observe
 * this window without a reference to the WPF type.
 */
using Unity;
using RALDATIA.Services.UI.ViewModels;
using RALDATIA.UI.Common;
using System.Windows;

namespace RALDATIA.Services.UI.Views
{
    /// <summary>
    /// Logique d'interaction pour ActivationWindow.xaml
    /// </summary>
    public partial class ActivationWindow: IWindow
    {
        public ActivationWindow()
        {
            InitializeComponent();
        }

        #region Property injection
        /// <summary>
        /// Unity assigns this after construction, when it resolves the window. The getter casts
        /// DataContext, so it returns null while nothing is set and throws InvalidCastException if
        /// DataContext holds another type.
        /// </summary>
        [Dependency]
        public ActivationWindowViewModel ViewModel
        {
            set => DataContext = value;
            get => (ActivationWindowViewModel) DataContext;
        }
        #endregion

        #region IWindow properties
        /// <summary>
        /// Both directions cast: the owner must be a WPF Window that also implements IWindow, and
        /// assigning an IWindow that is not a Window throws.
        /// </summary>
        public IWindow WindowOwner
        {
            get => (IWindow)Owner;
            set => Owner = (Window)value;
        }
        #endregion

        #region IWindow implementation

        void IWindow.Close() => base.Close();

        bool? IWindow.DialogResult
        {
            get => base.DialogResult;
            set => base.DialogResult = value;
        }

        bool? IWindow.ShowDialog() => base.ShowDialog();

        void IWindow.Show() => base.Show();

        bool IWindow.Activate() => base.Activate();

        string IWindow.Title
        {
            get => base.Title;
            set => base.Title = value;
        }

        System.Windows.Point IWindow.PointToScreen(System.Windows.Point p) => base.PointToScreen(p);

        double IWindow.ActualHeight => base.ActualHeight;
        double IWindow.ActualWidth => base.ActualWidth;

        /// <summary>
        /// Size and position are exposed read-only through the interface, and only the Title has a
        /// setter.
        /// </summary>
        double IWindow.Width => base.Width;
        double IWindow.Height => base.Height;
        double IWindow.Top => base.Top;
        double IWindow.Left => base.Left;

        event System.EventHandler IWindow.LocationChanged
        {
            add => base.LocationChanged += value;
            remove => base.LocationChanged -= value;
        }

        event System.EventHandler IWindow.StateChanged
        {
            add => base.StateChanged += value;
            remove => base.StateChanged -= value;
        }

        event System.Windows.SizeChangedEventHandler IWindow.SizeChanged 
        {
            add => base.SizeChanged += value;
            remove => base.SizeChanged -= value;
        }

        event System.EventHandler IWindow.Closed
        {
            add => base.Closed += value;
            remove => base.Closed -= value;
        }

        event System.Windows.RoutedEventHandler IWindow.Loaded
        {
            add => base.Loaded += value;
            remove => base.Loaded -= value;
        }
        #endregion
    }
}

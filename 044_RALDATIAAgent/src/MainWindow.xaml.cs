/*
 * WPF main window that binds a configurable key gesture to the view model's show-player command
 * and reacts to request flags raised by the view model. The ViewModel setter subscribes to
 * PropertyChanged before assigning DataContext, and each change is handled on the UI dispatcher. A
 * set MinimizeMainWindowRequest hides the window, and a set BringToForegroundMainWindowRequest
 * restores and activates it; each flag is reset to false before acting. Closing runs the view
 * model's Close command, and a notify-icon double-click reopens the window unless the view model
 * reports shutdown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RALDATIA.Agent.ViewModels;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.Agent;

public partial class MainWindow : Window, IWindow
{
    public MainWindow()
    {
        InitializeComponent();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        const string defaultKey = "ctrl,p";
        // The gesture text comes from the "Player.MaximizeGestureKey" setting, falling back to
        // "ctrl,p" when the setting is absent.
        var gestureDefinition = ViewModel.ApplicationSettings
            .GetValueOrDefault("Player.MaximizeGestureKey", defaultKey);
        GestureParser.Parse(gestureDefinition, defaultKey, out var modifierKeys, out var primaryKey);
        // Clearing first leaves only the configured gesture bound; a Key.None result leaves the
        // window with no key binding at all.
        InputBindings.Clear();
        if (primaryKey != Key.None)
        {
            InputBindings.Add(new KeyBinding
            {
                Command = ViewModel.ShowPlayerCommand,
                Key = primaryKey,
                Modifiers = modifierKeys
            });
        }
    }

    public MainWindowViewModel ViewModel
    {
        get => (MainWindowViewModel) DataContext;
        set
        {
            // Subscribing before DataContext is assigned means request flags raised as soon as the
            // view model is attached are already observed.
            value.PropertyChanged += OnDataContextPropertyChanged;
            DataContext = value;
        }
    }

    public IWindow WindowOwner
    {
        get => (IWindow) Owner;
        set => Owner = (Window) value;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        LogManager.GetCurrentClassLogger().Debug($"OnClosing. ViewModel.IsShutdown:{ViewModel.IsShutdown}");
        base.OnClosing(e);
        // The Close command runs after the base handler, whether or not a handler set e.Cancel.
        ViewModel.Close.Execute(null);
    }

    private void OnNotifyIconMouseDoubleClick(object sender, RoutedEventArgs e)
    {
        if (!ViewModel.IsShutdown)
        {
            Show();
            WindowState = WindowState.Normal;
            Activate();
        }
    }

    private void OnMinimize(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState.Minimized;
    }

    private void OnMaximize(object sender, RoutedEventArgs e)
    {
        WindowState = WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
    }

    private void OnDataContextPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Invoke marshals the handling onto the UI thread and blocks the raising thread until it
        // finishes, since window members may only be touched there.
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (e.PropertyName == "MinimizeMainWindowRequest")
            {
                if (ViewModel.MinimizeMainWindowRequest)
                {
                    // Resetting the flag before acting makes the request one-shot; if the setter
                    // raises another change, the handler then finds the flag false and does
                    // nothing.
                    ViewModel.MinimizeMainWindowRequest = false;
                    if (Visibility != Visibility.Hidden)
                    {
                        Hide();
                    }
                }
            }

            if (e.PropertyName == "BringToForegroundMainWindowRequest")
            {
                if (ViewModel.BringToForegroundMainWindowRequest)
                {
                    ViewModel.BringToForegroundMainWindowRequest = false;
                    BringToForeground();
                }
            }
        });
    }

    private void BringToForeground()
    {
        // A minimized or hidden window is shown and restored first, because Activate alone does
        // not bring it back on screen.
        if (WindowState == WindowState.Minimized || Visibility == Visibility.Hidden)
        {
            Show();
            WindowState = WindowState.Normal;
        }

        Activate();
        // Toggling Topmost on and off lifts the window above other windows without leaving it
        // pinned on top.
        Topmost = true;
        Topmost = false;
        Focus();
    }
}

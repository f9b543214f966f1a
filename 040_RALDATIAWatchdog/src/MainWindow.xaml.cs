using System.ComponentModel;
using System.Windows;
using Unity;
using Microsoft.Win32;
using RALDATIA.UI.Common;

namespace RALDATIA.Watchdog;

/// <summary>
///     Логика взаимодействия для MainWindow.xaml
/// </summary>
public partial class MainWindow
{
    private const string StartMinimizedToSysTray = "Application.StartMinimizedToSysTray";

    public MainWindow()
    {
        InitializeComponent();
        // The window is only ever hidden, so the tray icon (H.NotifyIcon creates it on Loaded) is
        // created here.
        MyNotifyIcon.ForceCreate(false);
        Loaded += OnWindowLoaded;
    }

    [Dependency]
    public MainWindowViewModel ViewModel
    {
        get => (MainWindowViewModel)DataContext;
        set => DataContext = value;
    }

    [Dependency] public Common.IAppSettingsProvider AppSettingsProvider { get; set; }


    private void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
        if (AppSettingsProvider.GetValueOrDefault(StartMinimizedToSysTray, false))
            Hide();
    }

    /// <summary>
    /// Closing only hides the window unless Exit set IsShutdown; the tray icon keeps the app alive.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
        if (!ViewModel.IsShutdown)
        {
            e.Cancel = true;
            Hide();
        }

        // Runs only on a real close, and writes Starting with a zero interval to the
        // watchdog state.
        if (ViewModel.IsShutdown)
            WatchdogStateInRegistryHelper.SetState(AgentState.Starting, TimeSpan.Zero);

        base.OnClosing(e);
    }

    private void OnNotifyIconMouseDoubleClick(object sender, RoutedEventArgs e)
    {
        Show();
        WindowState = WindowState.Normal;
        Activate();
    }

    private void OnClose(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

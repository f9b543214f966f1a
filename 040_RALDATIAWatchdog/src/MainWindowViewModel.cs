/*
 * Connects the health check service to the window. The constructor subscribes to status changes
 * and starts checking, and a one-second DispatcherTimer refreshes the two uptime properties.
 * Status events update AgentState and LastHealthCheck, and the Exit command marks shutdown, stops
 * checks and ends the application.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RALDATIA.Common;
using RALDATIA.UI.Common;

namespace RALDATIA.Watchdog;

public class MainWindowViewModel : ObservableObject
{
    private readonly HealthCheckService _healthCheckService;
    private readonly DispatcherTimer _upTimeTimer;

    private DateTime _playerStartUpTime;
    private readonly DateTime _watchdogStartUpTime;


    public MainWindowViewModel(HealthCheckService healthCheckService)
    {
        Exit = new DelegateCommand(OnExitExecute);

        _healthCheckService = healthCheckService;
        _healthCheckService.CheckStatusChanged += OnHealthCheckStatusChanged;
        _healthCheckService.StartCheck();

        _upTimeTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(1)
        };

        _upTimeTimer.Tick += OnUpTimeTimerTick;

        _playerStartUpTime = DateTime.Now;
        _watchdogStartUpTime = DateTime.Now;
        _upTimeTimer.Start();
    }


    private void OnUpTimeTimerTick(object sender, EventArgs e)
    {
        // Player uptime restarts from zero on every tick where the last reported state is not
        // Healthy, so it counts only continuous Healthy time, to within a second.
        if (AgentState!=AgentState.Healthy)
            _playerStartUpTime = DateTime.Now;

        OnPropertyChanged(nameof(PlayerUpTime));
        OnPropertyChanged(nameof(WatchdogUpTime));
    }


    public bool IsShutdown { get; set; }

    public AgentState AgentState { get; set; }

    public DateTime LastHealthCheck { get; set; }

    public ICommand Exit { get; }

    public TimeSpan PlayerUpTime => (DateTime.Now - _playerStartUpTime).TruncateMilliseconds();
    public TimeSpan WatchdogUpTime => (DateTime.Now - _watchdogStartUpTime).TruncateMilliseconds();


    /// <summary>
    /// Raised from the service's background loop, not from the dispatcher thread.
    /// </summary>
    private void OnHealthCheckStatusChanged(object sender, CheckStatusChangedEventArgs e)
    {
        AgentState = e.State;
        LastHealthCheck = DateTime.Now;
        OnPropertyChanged(nameof(AgentState));
        OnPropertyChanged(nameof(LastHealthCheck));
    }


    private void OnExitExecute(object o)
    {
        // Set before shutdown so MainWindow.OnClosing lets the window close instead of hiding it.
        IsShutdown = true;

        _healthCheckService.StopCheck();
        Application.Current.Shutdown();
    }
}

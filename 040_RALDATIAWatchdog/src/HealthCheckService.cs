/*
 * Watches the player and restarts it when it stops answering. One loop polls an HTTP health URL at
 * a configurable interval, reading the player's state and update flag from the registry before
 * each tick. A second loop keeps rewriting the watchdog's own Healthy state in the registry.
 * Results are raised through CheckStatusChanged from a thread-pool thread. StartCheck launches
 * both loops, and StopCheck cancels the shared token source that ends them.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Flurl.Http;
using NLog;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using Process = System.Diagnostics.Process;

namespace RALDATIA.Watchdog;

public class HealthCheckService
{
    private const string CheckIntervalSecKey = "FWPlayerHealthCheck.IntervalSec";
    private const string CheckUrlKey = "FWPlayerHealthCheck.Url";
    private const string WaitIntervalSecKey = "FWPlayerHealthCheck.WaitAfterStartSec";

    /// <summary>
    /// Delay between ticks, taken from settings in seconds (default 10). It is also written to the
    /// registry with each Healthy state.
    /// </summary>
    private readonly TimeSpan _checkInterval;

    private readonly CancellationTokenSource _cancellationTokenSource = new();
    private readonly TimeSpan _waitAfterStartInterval;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// How long the player may stay in Starting without a healthy response before it is restarted.
    /// </summary>
    private readonly TimeSpan _maxOfflineTime = TimeSpan.FromMinutes(5);


    /// <summary>
    /// Last moment counted as healthy. It is also reset during updates, in Stopped and after a
    /// forced restart, and it is compared with _maxOfflineTime only in the Starting branch.
    /// </summary>
    private DateTime _lastHealthyState = DateTime.Now;

    // Полученный с веб-сервера RALDATIA.Player адрес для проверки состояния 
    private string _checkUrl;


    public HealthCheckService(IAppSettingsProvider appSettingsProvider)
    {
        _checkInterval =
            TimeSpan.FromSeconds(appSettingsProvider.GetValueOrDefault(CheckIntervalSecKey, 10));
        _waitAfterStartInterval =
            TimeSpan.FromSeconds(appSettingsProvider.GetValueOrDefault(WaitIntervalSecKey, 30));

        // Default health URL, used until the registry supplies the player's web server address.
        _checkUrl = appSettingsProvider.GetValueOrDefault(CheckUrlKey, "http://localhost:8000/health");
        // Marks the watchdog Healthy in the registry as soon as it is created, before the refresh
        // loop first runs.
        WatchdogStateInRegistryHelper.SetState(AgentState.Healthy, _checkInterval);
    }

    public event EventHandler<CheckStatusChangedEventArgs> CheckStatusChanged;

    public void StartCheck()
    {
        _logger.Trace("Start check RALDATIA.Player status");
        // Both loops run detached on the thread pool and StartCheck returns at once; they end only
        // through StopCheck's cancellation.
        Task.Run(SetStatusProc);
        Task.Run(Check);
    }


    public void StopCheck()
    {
        _logger.Trace("Stop check RALDATIA.Player status");
        // The loops test the token only at the top of an iteration and their delays take no token,
        // so a loop in a delay finishes it first.
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }


    private async void Check()
    {
        // Была ли обнаружена работающая копия агента? Если нет, то нужно дать агенту время на запуск
        var playerWasLaunched = false;
        // Makes the update-start and update-finished messages log once per update period rather
        // than on every tick.
        var inUpdate = false;

        _logger.Trace("Check RALDATIA.Player status");

        while (!_cancellationTokenSource.IsCancellationRequested)
        {
            // Пока идет обновление RALDATIA.Player, watchdog не должен ни проверять, ни
            // перезапускать его — иначе рестарт процесса обрывает установку апдейта и
            // ставит ложную метку о конце обновления
            if (UpdateInProgressRegistryHelper.IsUpdateInProgress(out var updateUntil))
            {
                if (!inUpdate)
                {
                    _logger.Info($"RALDATIA.Player update in progress (until {updateUntil:u} UTC), skip check and restart.");
                    inUpdate = true;
                }

                // Отсчет maxOfflineTime не должен копиться во время обновления, иначе
                // по его окончании перезапуск может произойти почти сразу
                _lastHealthyState = DateTime.Now;
                // Clearing the flag gives the first failed check after the update the grace wait
                // again if a player process exists.
                playerWasLaunched = false;
                await Task.Delay(_checkInterval);
                continue;
            }

            if (inUpdate)
            {
                _logger.Info("RALDATIA.Player update finished or expired, resume checking.");
                inUpdate = false;
            }

            // Получаем состояние RALDATIA.Player из реестра
            var agentState = AgentStateInRegistryHelper.GetState();
            // Stopped means no check and no restart: the offline clock is kept reset and the loop
            // rechecks every 10 seconds regardless of _checkInterval.
            if (agentState == AgentState.Stopped)
            {
                _lastHealthyState = DateTime.Now;
                FireCheckStatusChanged(AgentState.Stopped);
                await Task.Delay(10000);
                continue;
            }

            // Any state other than Stopped and Starting gets an HTTP check.
            if (agentState != AgentState.Starting)
            {
                // обновляем URL для проверки состояния RALDATIA.Player
                ReadUrlFromRegistry();

                var response = false;
                try
                {
                    // Flurl issues a GET and only the exact body Healthy counts as success; an
                    // error status, a network failure or any other body leaves response false.
                    var str = await _checkUrl.GetStringAsync();
                    response = str == "Healthy";
                }
                catch (Exception)
                {
                    // Nothing to do. Try again
                }

                if (response)
                {
                    playerWasLaunched = true;
                    _lastHealthyState = DateTime.Now;
                    FireCheckStatusChanged(AgentState.Healthy);
                }
                else
                {
                    FireCheckStatusChanged(AgentState.Unhealthy);
                    // Grace case: on the first failure where a player process exists but has not
                    // answered, the loop waits _waitAfterStartInterval (30 s by default) instead
                    // of restarting. If the next check also fails, playerWasLaunched is true, so
                    // the else branch restarts the player.
                    if (!playerWasLaunched && FindPlayerProcess() != null)
                    {
                        playerWasLaunched = true;
                        // RALDATIA.Player может быть просто запущен (даже без registry)
                        // Подождать _waitAfterStartInterval перед перезапуском
                        _logger.Trace("Player just started? Wait...");
                        await Task.Delay(_waitAfterStartInterval);
                        continue;
                    }
                    else
                    {
                        // Reset so the next failure after this restart gets the grace wait again.
                        // When the kill succeeds, RestartAgentAction already waits
                        // _waitAfterStartInterval, and _checkInterval is added on top.
                        playerWasLaunched = false;
                        await RestartAgentAction();
                    }
                }
                // Ждём checkInterval перед следующим тиком проверки
                await Task.Delay(_checkInterval);
                continue;
            }

            // Starting gets no HTTP check and is restarted only once _maxOfflineTime has passed.
            // With the 5-minute limit and a last healthy moment at t, the first tick after t+5 min
            // restarts it.
            FireCheckStatusChanged(AgentState.Starting);
            // Если агент слишком долго не отвечает, перезапускаем его
            if (DateTime.Now - _lastHealthyState > _maxOfflineTime)
            {
                _logger.Trace("Restart agent after max offline time.");
                await RestartAgentAction();
                // Resetting here makes the next forced restart from Starting wait another full
                // five minutes.
                _lastHealthyState = DateTime.Now;
            }

            // Ждём checkInterval перед следующим тиком проверки
            await Task.Delay(_checkInterval);
        }
    }


    /// <summary>
    /// The player is relaunched only when KillProcess reports success, which includes the case
    /// where no process was running. A throwing kill skips both the start and the wait.
    /// </summary>
    private async Task RestartAgentAction()
    {
        if (KillProcess())
        {
            StartProcess();
            await Task.Delay(_waitAfterStartInterval);
        }
    }


    /// <summary>
    /// Rewrites the watchdog's own Healthy state every _checkInterval, whatever the player's
    /// health, until cancelled.
    /// </summary>
    private async void SetStatusProc()
    {
        while (!_cancellationTokenSource.IsCancellationRequested)
        {
            WatchdogStateInRegistryHelper.SetState(AgentState.Healthy, _checkInterval);
            await Task.Delay(_checkInterval);
        }
    }

    private void FireCheckStatusChanged(AgentState status)
    {
        _logger.Trace($"RALDATIA.Player status: {status}");
        CheckStatusChanged?.Invoke(this, new CheckStatusChangedEventArgs(status));
    }



    /// <summary>
    /// Returns the first process with the fixed name, or null when none exists or the lookup
    /// throws. When several exist, only this first match is used for killing.
    /// </summary>
    private Process? FindPlayerProcess()
    {
        try
        {
            _logger.Trace("Search for player process");
            var processes = Process.GetProcessesByName("evberia.player");
            if (processes.Length > 0)
                return processes[0];
            else
                return null;
        }
        catch (Exception exception)
        {
            _logger.Trace(exception, "Search process exception. Message: " + exception.Message);
            return null;
        }
    }

    /// <summary>
    /// FindPlayerProcess swallows its own errors, so false comes only from Kill throwing.
    /// </summary>
    private bool KillProcess()
    {
        try
        {
            var process = FindPlayerProcess();
            if (process != null)
            {
                _logger.Trace("Kill player process");
                process.Kill();
            }
            return true;
        }
        catch (Exception exception)
        {
            _logger.Trace(exception, "Kill player process exception. Message: " + exception.Message);
        }

        return false;
    }

    /// <summary>
    /// A false result or an exception is only logged; RestartAgentAction waits the same grace
    /// period either way.
    /// </summary>
    private void StartProcess()
    {
        _logger.Trace("Start player task");
        try
        {
            var result = AutoRunHelper.RunPlayer();
            if (result == false)
            {
                _logger.Trace("Player task not found");
            }
        }
        catch (Exception exception)
        {
            _logger.Trace(exception, "Start player exception. Message: " + exception.Message);
        }
    }

    /// <summary>
    /// Обновляем URL для проверки состояния RALDATIA.Player при помощи ключа из реестра
    /// </summary>
    private void ReadUrlFromRegistry()
    {
        // Сначала пробуем получить актуальные данные о веб-сервере и обновить URL для проверки состояния

        var agentWebServerUrl = AgentStateInRegistryHelper.GetAgentWebServerUrl();
        // A missing or empty registry value keeps the previous URL, so the configured default
        // stays in use until the player publishes its address.
        if (!string.IsNullOrEmpty(agentWebServerUrl))
        {
            agentWebServerUrl += "/health";

            // Если адрес изменился, то запоминаем и логируем изменение
            if (_checkUrl != agentWebServerUrl)
            {
                _logger.Trace($"Health url was changed to '{agentWebServerUrl}'");
                _checkUrl = agentWebServerUrl;
            }
        }
    }
}

/// <summary>
/// Carries the state of one check tick to CheckStatusChanged subscribers.
/// </summary>
public class CheckStatusChangedEventArgs : EventArgs
{
    public CheckStatusChangedEventArgs(AgentState state)
    {
        State = state;
    }

    public AgentState State { get; }
}

/*
 * Watches the watchdog process and records this agent's own running state in the registry.
 * StartCheck first reports an unexpected previous exit if the stored agent state was still On,
 * then marks the agent On. Meanwhile a background loop reads the watchdog's last check time and
 * allowed interval from the registry, and kills and restarts the watchdog when it looks stalled.
 * StopCheck cancels that loop and must only follow StartCheck, since it uses the token source
 * StartCheck creates.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using GalraNo.DeviceManagement.Abstractions.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Services
{
    public class HealthCheckService : RALDATIA.Agent.Shared.Interfaces.IHealthCheckService
    {
        private const string CheckIntervalSecKey = "FWWatchdogHealthCheck.IntervalSec";
        private const string WaitIntervalSecKey = "FWWatchdogHealthCheck.WaitAfterStartSec";

        private readonly TimeSpan _checkInterval;
        private readonly TimeSpan _waitAfterStartInterval;
        private readonly TimeSpan _maxOfflineTime = TimeSpan.FromMinutes(5);

        private readonly IHealthService _healthService;
        private readonly IDeviceManagementClient _deviceManagementClient;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private CancellationTokenSource _cancellationTokenSource;


        public HealthCheckService(IAppSettingsProvider appSettingsProvider, IDeviceManagementClient deviceManagementClient, IHealthService healthService)
        {
            _deviceManagementClient = deviceManagementClient;
            _healthService = healthService;

            // The defaults are a check every 10 s and a 30 s wait after a restart before checking
            // again.
            _checkInterval = TimeSpan.FromSeconds(appSettingsProvider.GetValueOrDefault(CheckIntervalSecKey, 10));
            _waitAfterStartInterval = TimeSpan.FromSeconds(appSettingsProvider.GetValueOrDefault(WaitIntervalSecKey, 30));
        }

        private async Task EmergencyAction()
        {
            _logger.Trace("Restart Watchdog process");

            // Each running instance is killed, with a 3 s pause after each kill; if none is
            // running, the watchdog is simply started.
            var proc = Process.GetProcessesByName("evberia.watchdog");
            foreach (var process in proc)
            {
                _logger.Trace("Kill Watchdog process");
                process.Kill();

                await Task.Delay(3 * 1000);
            }

            _logger.Trace("Start Watchdog task");
            AutoRunHelper.RunWatchdog();
        }

        public async Task StartCheck()
        {
            _logger.Trace("Start check Watchdog status");

            _cancellationTokenSource = new CancellationTokenSource();

            // This runs without being awaited, so StartCheck returns once the self-state check is
            // done while the loop keeps running.
            _ = Task.Run(() => CheckWatchdog(_cancellationTokenSource.Token));

            await CheckSelfState();
        }

        public void StopCheck()
        {
            _logger.Trace("Stop check Watchdog status");

            _cancellationTokenSource.Cancel();

            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        private async Task CheckWatchdog(CancellationToken cancellationToken)
        {
            WatchdogStateInRegistryHelper.GetState(out var date, out var interval);

            // The first check waits one interval as stored in the registry; a cancellation here
            // ends the task at once.
            await Task.Delay(interval, cancellationToken);

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    if (UpdateInProgressRegistryHelper.IsUpdateInProgress())
                    {
                        _logger.Debug("Player update in progress, skip the watchdog check.");
                        await Task.Delay(_checkInterval, cancellationToken);
                        continue;
                    }

                    var state = WatchdogStateInRegistryHelper.GetState(out var lastCheckTime, out var maxCheckInterval);

                    _logger.Debug($"RALDATIA.watchdog status: {state}");

                    // Stalled means the last check is older than the allowed interval plus 10 s.
                    // With an interval of 30 s, a check time 45 s old gives 45 > 40, so a watchdog
                    // in the On state is restarted.
                    var hungOver = (DateTime.UtcNow - lastCheckTime) > maxCheckInterval.Add(TimeSpan.FromSeconds(10));

                    if (state == AgentState.On && hungOver)
                    {
                        await EmergencyAction();
                        await Task.Delay(_waitAfterStartInterval, cancellationToken);
                    }
                    else
                    {
                        // Whatever the state, a last check older than 5 minutes also forces a
                        // restart.
                        var fatalError = (DateTime.UtcNow - lastCheckTime) > _maxOfflineTime;
                        if (fatalError)
                        {
                            _logger.Trace("Restart watchdog after max offline time.");
                            await EmergencyAction();
                            await Task.Delay(_waitAfterStartInterval, cancellationToken);
                        }
                    }
                }
                catch (Exception _)
                {
                }

                // A cancellation raised by the delays inside the try is caught there; this delay
                // then throws and ends the loop.
                await Task.Delay(_checkInterval, cancellationToken);
            }
        }

		private async Task CheckSelfState()
        {
            // Both values are read before InitSelfState overwrites the stored state with On. A
            // stored On with no update in progress is taken as an unexpected exit of the previous
            // run and is sent as an error report.
            var state = AgentStateInRegistryHelper.GetState();
            var updateInProgress = UpdateInProgressRegistryHelper.IsUpdateInProgress();

            InitSelfState();

			// crashed
			if (state == AgentState.On && !updateInProgress)
            {
				_logger.Error("evberia.player was closed unexpectedly");

				var data = new ErrorReportProperties
				{
					OccurredDate = DateTime.UtcNow,
					ErrorMessage = "evberia.player was closed unexpectedly",
					StackTrace = "Empty"
				};

				await _healthService.CallPlatformApi(async () => { await _deviceManagementClient.SendErrorReport(data); }, "Send error report", false);
			}
        }

        private void InitSelfState()
        {
            AgentStateInRegistryHelper.SetState(AgentState.On);
            AgentStateInRegistryHelper.SetAgentPath();
        }
    }
}

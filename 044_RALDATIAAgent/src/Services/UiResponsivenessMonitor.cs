using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using RALDATIA.Common;
using NLog;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Checks that the WPF UI thread still processes Dispatcher messages. Every PingInterval it posts a
/// no-op that clears _pingPostedAtTicks. A ping left unanswered longer than the threshold marks the
/// UI as unresponsive.
/// </summary>
public class UiResponsivenessMonitor
{
    private const string HangThresholdSecKey = "HealthCheck.UiHangThresholdSec";

    /// <summary>
    /// Time interval between two UI thread pings.
    /// </summary>
    private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(5);

    /// <summary>
    /// A gap between two monitor iterations that matches a system suspension (sleep/hibernate)
    /// and not a slow UI thread. Detecting it lets us adopt a ping that was posted
    /// before the suspension (and therefore queued during it) as a fresh one.
    /// </summary>
    private static readonly TimeSpan SuspendDetectionGap = TimeSpan.FromSeconds(30);

    private readonly TimeSpan _hangThreshold;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Tick time (UTC) when the oldest not answered ping was posted, 0 if all posted pings are answered.
    /// </summary>
    private long _pingPostedAtTicks;
    private long _lastPingDelayTicks;
    private bool _hangReported;
    private int _started;

    public UiResponsivenessMonitor(IAppSettingsProvider appSettingsProvider)
    {
        // The setting is in seconds and defaults to 60. A value of 0 or less disables the check.
        _hangThreshold = TimeSpan.FromSeconds(
            appSettingsProvider.GetValueOrDefault(HangThresholdSecKey, 60));
    }

    /// <summary>
    /// True if the hang detection is enabled, False if disabled by the setting (value 0 or less).
    /// </summary>
    public bool IsEnabled => _hangThreshold > TimeSpan.Zero;

    /// <summary>
    /// Time the UI thread did not answer a ping yet, Zero if no ping is outstanding.
    /// </summary>
    public TimeSpan UnresponsiveFor
    {
        get
        {
            // The UI thread clears this field concurrently, so it is read through Volatile.
            var postedAtTicks = Volatile.Read(ref _pingPostedAtTicks);
            return postedAtTicks == 0
                ? TimeSpan.Zero
                : DateTime.UtcNow - new DateTime(postedAtTicks, DateTimeKind.Utc);
        }
    }

    /// <summary>
    /// True if the UI thread processes posted Dispatcher messages, False if it is hung.
    /// Evaluated lazily by the health check.
    /// </summary>
    public bool IsResponsive => !IsEnabled || Debugger.IsAttached || UnresponsiveFor <= _hangThreshold;

    public TimeSpan HangThreshold => _hangThreshold;

    public void Start(Dispatcher dispatcher, CancellationToken cancellationToken)
    {
        if (!IsEnabled)
        {
            _logger.Info($"UI responsiveness check is disabled ({HangThresholdSecKey} <= 0).");
            return;
        }

        // Only the first call starts the loop. A disabled monitor returns above and never sets the
        // flag.
        if (Interlocked.Exchange(ref _started, 1) == 1)
            return;

        _logger.Info($"UI responsiveness check started. Threshold: {_hangThreshold.TotalSeconds:0}s.");
        Task.Run(() => MonitorLoop(dispatcher, cancellationToken), cancellationToken);
    }

    private async Task MonitorLoop(Dispatcher dispatcher, CancellationToken cancellationToken)
    {
        var lastIteration = DateTime.UtcNow;
        try
        {
            while (!cancellationToken.IsCancellationRequested && !dispatcher.HasShutdownStarted)
            {
                await Task.Delay(PingInterval, cancellationToken);
                var now = DateTime.UtcNow;

                // The system was suspended: the outstanding ping was queued during the suspension.
                var outstandingPingTicks = Volatile.Read(ref _pingPostedAtTicks);
                // A gap above 35s (5s ping plus 30s) means the machine was suspended. The
                // outstanding ping then counts as posted now, so it does not look hours old on
                // resume. CompareExchange leaves the field alone if the UI thread has cleared it
                // meanwhile.
                if (now - lastIteration > PingInterval + SuspendDetectionGap
                    && outstandingPingTicks != 0)
                    Interlocked.CompareExchange(ref _pingPostedAtTicks, now.Ticks, outstandingPingTicks);

                lastIteration = now;

                // At most one ping is outstanding. A new one is posted only after the previous one
                // was answered.
                if (Volatile.Read(ref _pingPostedAtTicks) == 0)
                {
                    ReportRecoveryIfNecessary();
                    PostPing(dispatcher, now);
                }
                else
                {
                    ReportHangIfNecessary();
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception e)
        {
            // Any other failure ends monitoring, and no further pings are posted.
            _logger.Error(e, "UI responsiveness check failed. Message: " + e.Message);
        }
    }

    private void PostPing(Dispatcher dispatcher, DateTime now)
    {
        // The timestamp must be set before posting. Otherwise the callback could run first and
        // clear nothing, and the later write would never be answered.
        Volatile.Write(ref _pingPostedAtTicks, now.Ticks);
        dispatcher.InvokeAsync(() =>
        {
            // Exchange takes the posting time and clears it atomically. After a suspension, the
            // delay is measured from resume.
            var postedAtTicks = Interlocked.Exchange(ref _pingPostedAtTicks, 0);
            if (postedAtTicks != 0)
                Volatile.Write(ref _lastPingDelayTicks, DateTime.UtcNow.Ticks - postedAtTicks);
        }, DispatcherPriority.Normal);
    }

    /// <summary>
    /// _hangReported is only touched by the monitor loop, so each hang is logged once.
    /// </summary>
    private void ReportHangIfNecessary()
    {
        if (_hangReported || IsResponsive)
            return;

        _hangReported = true;
        _logger.Error($"UI thread hang detected: not responding for {UnresponsiveFor.TotalSeconds:0}s. " +
                      "Health check reports Unhealthy, the watchdog restarts the player.");
    }

    private void ReportRecoveryIfNecessary()
    {
        if (!_hangReported)
            return;

        _hangReported = false;
        // This is the delay of the ping that ended the hang. For example, posted at 10s and
        // answered at 95s gives 85s.
        var lastPingDelay = TimeSpan.FromTicks(Volatile.Read(ref _lastPingDelayTicks));
        _logger.Warn($"UI thread responds again after {lastPingDelay.TotalSeconds:0}s.");
    }
}

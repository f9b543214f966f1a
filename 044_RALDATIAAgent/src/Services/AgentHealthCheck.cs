using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Reports the agent unhealthy only from UI thread responsiveness; no other state is checked.
/// </summary>
public class AgentHealthCheck : IHealthCheck
{
    private readonly UiResponsivenessMonitor _uiResponsivenessMonitor;

    public AgentHealthCheck(UiResponsivenessMonitor uiResponsivenessMonitor)
    {
        _uiResponsivenessMonitor = uiResponsivenessMonitor;
    }

    /// <summary>
    /// Healthy when the WPF UI dispatcher is responsive; unhealthy when it has not been
    /// responsive for longer than the hang threshold (i.e. the UI thread appears hung).
    /// </summary>
    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context,
        CancellationToken cancellationToken = default)
    {
        if (!_uiResponsivenessMonitor.IsResponsive)
        {
            // Durations are rounded to whole seconds, e.g. 12.6s unresponsive with a 10s threshold
            // reads "13s (threshold 10s)".
            return Task.FromResult(HealthCheckResult.Unhealthy(
                $"The UI thread is not responding for {_uiResponsivenessMonitor.UnresponsiveFor.TotalSeconds:0}s " +
                $"(threshold {_uiResponsivenessMonitor.HangThreshold.TotalSeconds:0}s).",
                null, null));
        }

        return Task.FromResult(HealthCheckResult.Healthy());
    }
}

/*
 * Declares agent and platform health, each a HealthState with a message, and setting the state of
 * a local service. CallPlatformApi wrappers take the call, an action name, an error value and a
 * rethrow flag.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace RALDATIA.Agent.Shared.Interfaces;

public enum HealthState
{
    Ok,
    Warning,
    Error
}

public interface IHealthService
{
    string AgentStateMessage { get; }

    HealthState AgentState { get; }

    void SetLocalServiceState(LocalService localService, HealthState healthState, string message);
    
    string PlatformStateMessage { get; }

    HealthState PlatformState { get; }

    void ReportDeviceNotActivated();

    Task<T?> CallPlatformApi<T>(Func<Task<T?>> func, string action, T? errorValue = default, bool rethrowException = false);

    Task CallPlatformApi(Func<Task> func, string action, bool rethrowException = false);
}

/*
 * Declares starting a health check asynchronously and stopping it.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IHealthCheckService
{
    Task StartCheck();

    void StopCheck();
}

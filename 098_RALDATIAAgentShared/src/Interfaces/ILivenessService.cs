/*
 * Declares per-module liveness flags that can be set, reset and queried.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface ILivenessService
{
    bool IsAlive(string moduleName);
    void ResetAlive(string moduleName);
    void SetAlive(string moduleName);
}

/*
 * Tracks which modules, by name, are marked alive; setting a module twice or resetting an unmarked
 * one changes nothing.
 */
using RALDATIA.Agent.Shared.Interfaces;
using System.Collections.Generic;

namespace RALDATIA.Agent.Services;

public class LivenessService : ILivenessService
{
    readonly HashSet<string> _aliveModules = new();

    public bool IsAlive(string moduleName)
    {
        return _aliveModules.Contains(moduleName);
    }

    public void ResetAlive(string moduleName)
    {
        _aliveModules.Remove(moduleName);
    }

    public void SetAlive(string moduleName)
    {
        _aliveModules.Add(moduleName);
    }
}

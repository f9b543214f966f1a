/*
 * Gives plugins a base for IPluginInfo: subclasses must supply Type and ControllersAssembly, while
 * both Register overloads do nothing unless overridden.
 */
using System.Reflection;
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Unity;

namespace RALDATIA.Agent.Shared.BaseClasses;

/// <summary>
/// Abstract class for plugins.
/// </summary>
public abstract class PluginInfoBase : IPluginInfo
{
    public abstract Type Type { get; }

    public abstract Assembly ControllersAssembly { get; }

    public virtual void Register(IUnityContainer container)
    {
    }

    public virtual void Register(IServiceCollection services)
    {
    }
}

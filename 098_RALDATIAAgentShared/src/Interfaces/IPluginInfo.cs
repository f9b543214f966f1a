/*
 * Describes a plugin: its type, its controllers assembly, and registration into a Unity container
 * or a service collection.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Unity;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IPluginInfo
{
    Type Type { get; }

    Assembly ControllersAssembly { get; }

    void Register(IUnityContainer container);
    void Register(IServiceCollection services);
}

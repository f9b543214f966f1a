/*
 * Describes the parking plugin to the host. It is exported through MEF as IPluginInfo, names
 * Parking as the plugin type, and points controller discovery at this assembly. It registers the
 * GalraNo client and ParkingManager as singletons in either Unity or Microsoft DI, so the
 * controller and the plugin share one manager.
 */
using RALDATIA.Agent.Shared.BaseClasses;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel.Composition;
using System.Reflection;
using Unity;
using Unity.Lifetime;

namespace RALDATIA.Plugin.Parking;

[Export(typeof(RALDATIA.Agent.Shared.Interfaces.IPluginInfo))]
public class ParkingType : PluginInfoBase
{
    public override Type Type => typeof(Parking);

    public override Assembly ControllersAssembly => Assembly.GetExecutingAssembly();

    public override void Register(IUnityContainer container)
    {
        container.RegisterType<IGalraNoParkingClient, GalraNoParkingClient>(new ContainerControlledLifetimeManager());
        container.RegisterType<ParkingManager>(new ContainerControlledLifetimeManager());
    }

    public override void Register(Microsoft.Extensions.DependencyInjection.IServiceCollection services)
    {
        services.AddSingleton<IGalraNoParkingClient, GalraNoParkingClient>();
        services.AddSingleton<ParkingManager>();
    }
}

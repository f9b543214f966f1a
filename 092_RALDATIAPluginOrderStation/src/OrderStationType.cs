/*
 * Exported through MEF to describe the plugin: it names OrderStation as the plugin type, points
 * controller discovery at this assembly and registers the plugin's services in the Unity
 * container.
 */
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.BaseClasses;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.TeamsClient;
using RALDATIA.Plugin.OrderStation.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using Unity;
using Unity.Lifetime;

namespace RALDATIA.Plugin.OrderStation
{
    [Export(typeof(IPluginInfo))]
    public class OrderStationType : PluginInfoBase
    {
        public override Type Type => typeof(OrderStation);
        public override Assembly ControllersAssembly => Assembly.GetExecutingAssembly();

        public override void Register(IUnityContainer container)
        {
            // The client and the four managers are single instances per container, so state such
            // as the session message id is shared by everything resolved from it. TeamsClient and
            // TeamsClientFactory get no lifetime manager, so each resolve creates a new one.
            container.RegisterType<IGalraNoOrderStationClient, GalraNoOrderStationClient>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStationManager, StationManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISessionManager, SessionManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPaymentsManager, PaymentsManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITeamsClient, TeamsClient>();
            container.RegisterType<TeamsClientFactory>();
        }
    }
}

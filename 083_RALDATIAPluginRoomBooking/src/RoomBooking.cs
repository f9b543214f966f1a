/*
 * Plugs room booking into the host: RoomBookingType is exported through MEF and points at
 * RoomBooking and at this assembly for controllers, while RoomBooking only registers the
 * room-booking client with Unity.
 */
using System;
using System.Reflection;
using RALDATIA.Agent.Shared.BaseClasses;
using IPluginInfo = RALDATIA.Agent.Shared.Interfaces.IPluginInfo;
using RALDATIA.Agent.Shared.Interfaces;
using System.ComponentModel.Composition;
using Unity;
using Unity.Lifetime;

namespace RALDATIA.Plugin.RoomBooking
{
    [Export(typeof(IPluginInfo))]
    public class RoomBookingType : PluginInfoBase
    {
        public override Type Type => typeof(RoomBooking);
        public override Assembly ControllersAssembly => Assembly.GetExecutingAssembly();
    }

    public class RoomBooking : IPlugin
    {
        public void Run()
        {
        }

        public void Stop()
        {
        }

        public void Register(IUnityContainer container)
        {
            // A container-controlled lifetime gives one shared client per container, so its base
            // URL is resolved once.
            container.RegisterType<GalraNoRoomBookingClient>(new ContainerControlledLifetimeManager());
        }
    }
}

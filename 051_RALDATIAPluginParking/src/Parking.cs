/*
 * Plugin entry point that starts and stops the parking manager only while the parking setting is
 * enabled. Run and Stop each re-read the setting and resolve ParkingManager from the class
 * factory. ParkingType registers it as a singleton, so Init and Dispose reach the same instance.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Plugin.Parking.Extensions;

namespace RALDATIA.Plugin.Parking;

public class Parking : IPlugin
{
    private readonly IClassFactory _classFactory;
    private readonly IAppSettingsProvider _appSettingsProvider;

    public Parking(IClassFactory classFactory,
        IAppSettingsProvider appSettingsProvider)
    {
        _classFactory = classFactory;
        _appSettingsProvider = appSettingsProvider;
    }

    public void Run()
    {
        var enabled = _appSettingsProvider.GetParkingEnabled();
        if (!enabled)
            return;

        var manager = _classFactory.Resolve<ParkingManager>();
        manager.Init();
    }

    public void Stop()
    {
        var enabled = _appSettingsProvider.GetParkingEnabled();
        if (!enabled)
            return;

        var manager = _classFactory.Resolve<ParkingManager>();
        manager.Dispose();
    }
}

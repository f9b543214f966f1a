using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using Xunit;

namespace RALDATIA.Emulators.Tests;

/// <summary>
/// The agent's device start-up: DeviceManager loads devices.xml from the output folder and
/// DeviceFactory finds each emulator by MEF in the RALDATIA*.dll beside it.
/// </summary>
public sealed class AgentDevices : IAsyncLifetime
{
    public Hub Hub { get; } = new();

    public IDeviceManager DeviceManager { get; private set; }

    public async Task InitializeAsync()
    {
        var services = new ServiceCollection();
        services.AddSingleton<IPublisher>(new Publisher(Hub));
        services.AddSingleton<ISubscriber>(new Subscriber(Hub));
        services.AddSingleton<IAppSettingsProvider>(new AppSettingsProvider());
        services.AddSingleton<IClassFactory, NetCoreClassFactory>();
        services.AddSingleton<IDeviceFactory, DeviceFactory>();
        services.AddSingleton<IDeviceManager, DeviceManager>();
        var provider = services.BuildServiceProvider();

        DeviceManager = provider.GetRequiredService<IDeviceManager>();
        await DeviceManager.LoadDevices();
    }

    public Task DisposeAsync() => DeviceManager.UnloadDevices();
}

[CollectionDefinition(nameof(AgentDevices))]
public class AgentDevicesCollection : ICollectionFixture<AgentDevices>
{
}

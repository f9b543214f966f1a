using System.ComponentModel.Composition.Hosting;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Locks.Emulator;
using RALDATIA.Monitors.Generic;
using Xunit;

// The devices file beside the program and NLog's configuration are shared by the tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALDATIA.Services.Tests;

/// <summary>
/// The platform stand-in and the device layer as the agent composes them: DeviceFactory finds the
/// drivers by MEF in the output folder, DeviceManager loads devices.xml beside the program.
/// </summary>
public sealed class Agent : IDisposable
{
    public const string LockEmulatorType = "RALDATIA.Locks.Emulator.LockEmulator,RALDATIA.Locks.Emulator";
    public static readonly Guid LockEmulatorId = Guid.Parse("00000000-7B62-48BB-A09A-6A00FB1C0001");

    public Agent()
    {
        Platform.Settings.SetValue(DeviceManager.CheckDevicesIntervalMSec, 0);
        var services = new ServiceCollection()
            .AddSingleton<ISubscriber>(new Subscriber(Hub))
            .AddSingleton<IPublisher>(new Publisher(Hub))
            .BuildServiceProvider();
        Factory = new DriversFactory(new NetCoreClassFactory(services));
        Devices = new DeviceManager(Factory, Platform.Settings, new Publisher(Hub));
    }

    public Platform Platform { get; } = new();
    public Hub Hub { get; } = new();
    public DeviceFactory Factory { get; }
    public DeviceManager Devices { get; }

    public static void WriteDevicesFile(string devicesXml) => File.WriteAllText(DeviceManager.GetDevicesFilePath(), devicesXml);

    public static string LockDeviceXml(string name) =>
        $"""<Device Id="{Guid.NewGuid()}" InstanceName="{name}" Type="{LockEmulatorType}"><Options /></Device>""";

    public static async Task Until(Func<bool> condition, int timeoutMs = 10000)
    {
        var start = DateTime.UtcNow;
        while (!condition())
        {
            Assert.True((DateTime.UtcNow - start).TotalMilliseconds < timeoutMs, "Timed out.");
            await Task.Delay(20);
        }
    }

    /// <summary>
    /// DeviceFactory with its MEF catalog over the driver assemblies. Its own scan of every RALDATIA*.dll
    /// beside it would also open RALDATIA.Services.dll, whose WPF windows need WindowsBase, absent here.
    /// </summary>
    private sealed class DriversFactory : DeviceFactory
    {
        public DriversFactory(IClassFactory classFactory) : base(classFactory)
        {
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(LockEmulator).Assembly), new AssemblyCatalog(typeof(GenericMonitor).Assembly));
            DevicesTypes = new CompositionContainer(catalog).GetExportedValues<IDeviceType>().ToList();
        }
    }

    public void Dispose()
    {
        Devices.UnloadDevices().GetAwaiter().GetResult();
        Platform.Dispose();
        File.Delete(DeviceManager.GetDevicesFilePath());
    }
}

using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Locks.Emulator;
using RALDATIA.Messages;
using Xunit;

namespace RALDATIA.Devices.Tests;

/// <summary>
/// DeviceManager as the agent runs it: devices.xml beside the program, drivers found by MEF in
/// RALDATIA*.dll of the output folder. One class, so the tests never share the file at once.
/// </summary>
public class DeviceManagerTests : IAsyncLifetime
{
    private static readonly Guid LockEmulatorId = Guid.Parse("00000000-7B62-48BB-A09A-6A00FB1C0001");

    private readonly Hub _hub = new();
    private DeviceFactory _factory;
    private DeviceManager _manager;

    private DeviceManager CreateManager(string devicesXml, int checkMs = 0, int resetMs = 10000)
    {
        File.WriteAllText(DeviceManager.GetDevicesFilePath(), devicesXml);
        var services = new ServiceCollection()
            .AddSingleton<ISubscriber>(new Subscriber(_hub))
            .AddSingleton<IPublisher>(new Publisher(_hub))
            .BuildServiceProvider();
        _factory = new DeviceFactory(new NetCoreClassFactory(services));
        var settingsFile = Path.Combine(Path.GetTempPath(), $"devices-tests-{Guid.NewGuid()}.json");
        File.WriteAllText(settingsFile,
            $$"""{ "{{DeviceManager.CheckDevicesIntervalMSec}}": {{checkMs}}, "{{DeviceManager.ResetFailedDevicesIntervalMSec}}": {{resetMs}} }""");
        _manager = new DeviceManager(_factory, new AppSettingsProvider(settingsFile), new Publisher(_hub));
        return _manager;
    }

    private static Task WaitForState(IDevice device, DeviceState state)
    {
        var done = new TaskCompletionSource();
        PropertyChangedEventHandler handler = (_, _) =>
        {
            if (device.State == state) done.TrySetResult();
        };
        device.PropertyChanged += handler;
        if (device.State == state) done.TrySetResult();
        return done.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task LoadDevices_BuildsConfiguredDevices_AndUnusableEntriesBecomeErrorDevices()
    {
        var manager = CreateManager($"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="door" Type="RALDATIA.Locks.Emulator.LockEmulator,RALDATIA.Locks.Emulator">
                <Options UnlockPin="7" UnlockByPinPort="2" UnlockByPinTime="50" />
              </Device>
              <Device Id="{Guid.NewGuid()}" InstanceName="badOptions" Type="RALDATIA.Locks.Emulator.LockEmulator,RALDATIA.Locks.Emulator">
                <Options UnlockByPinPort="two" />
              </Device>
              <Device Id="{Guid.NewGuid()}" InstanceName="ghost" Type="RALDATIA.Nothing.Ghost,RALDATIA.Nothing" />
            </Configuration>
            """);
        var loaded = false;
        _hub.Subscribe<DeviceHardwareLoaded>(this, _ => loaded = true);

        await manager.LoadDevices();

        Assert.True(manager.DevicesLoaded);
        Assert.True(loaded);
        var door = manager.GetLock("door");
        Assert.IsType<LockEmulator>(door);
        Assert.Equal(DeviceState.Initialized, door.State);
        Assert.IsType<ErrorDevice>(manager.FindDevice(DeviceFunctionalClass.ErrorDevice, "badOptions"));
        Assert.IsType<ErrorDevice>(manager.FindDevice(DeviceFunctionalClass.ErrorDevice, "ghost"));

        // PIN unlock: the DTMF digit unlocks the configured port, which locks again by itself.
        await door.Lock(2);
        var doorEvents = new List<bool>();
        var relocked = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        door.DoorReadStateChanged += (_, port, closed) =>
        {
            doorEvents.Add(closed);
            if (port == 2 && closed) relocked.TrySetResult();
        };
        _hub.Publish(new DtmfReceived(7));
        await relocked.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal([false, true], doorEvents);
        // The emulator reports the door closed just before it stores the lock state.
        Assert.True(SpinWait.SpinUntil(() => door.IsLockedWriteLastState(2), 1000));
    }

    [Fact]
    public async Task ResetLoop_ReinitializesADeviceWhoseInitializationFailed()
    {
        FlakyDevice.InitializeFailures = 1;
        FlakyDevice.CheckFailures = 0;
        var manager = CreateManager($"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="flaky" Type="RALDATIA.Devices.Tests.FlakyDevice,RALDATIA.Devices.Tests" />
            </Configuration>
            """, resetMs: 50);

        await manager.LoadDevices();
        var device = manager.GetDevice(DeviceFunctionalClass.InputOutput, "flaky");
        Assert.Equal(DeviceState.Error, device.State);

        await WaitForState(device, DeviceState.Initialized);
    }

    [Fact]
    public async Task CheckLoop_ChecksDevices_AndAFailedCheckLeadsToReinitialization()
    {
        FlakyDevice.InitializeFailures = 0;
        FlakyDevice.CheckFailures = 1;
        var manager = CreateManager($"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="flaky" Type="RALDATIA.Devices.Tests.FlakyDevice,RALDATIA.Devices.Tests" />
            </Configuration>
            """, checkMs: 50, resetMs: 50);
        await manager.LoadDevices();
        var device = manager.GetDevice(DeviceFunctionalClass.InputOutput, "flaky");
        Assert.Equal(DeviceState.Initialized, device.State);
        var failed = WaitForState(device, DeviceState.Error);

        manager.StartCheckingDevices();

        await failed;
        await WaitForState(device, DeviceState.Initialized);
    }

    [Fact]
    public async Task ErrorDevice_StaysFailedThroughCheckAndReinitialization()
    {
        var manager = CreateManager($"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="ghost" Type="RALDATIA.Nothing.Ghost,RALDATIA.Nothing" />
            </Configuration>
            """);
        await manager.LoadDevices();
        var ghost = manager.FindDevice(DeviceFunctionalClass.ErrorDevice, "ghost")!;

        // The check loop and then the reset loop call these on a device whose check failed.
        Assert.False((await ghost.Check()).IsSuccessful);
        Assert.Equal(DeviceState.Error, ghost.State);
        Assert.False((await ghost.TryInitialize()).IsSuccessful);
        Assert.Equal(DeviceState.Error, ghost.State);
    }

    [Fact]
    public void DeviceFactory_MapsHardwareIdAndDeviceTypeBothWays()
    {
        CreateManager("<Configuration />");

        Assert.Equal(typeof(LockEmulator), _factory.GetDeviceTypeById(LockEmulatorId));
        Assert.Equal(LockEmulatorId, _factory.GetDeviceIdByType(typeof(LockEmulator)));
        Assert.Null(_factory.GetDeviceTypeById(Guid.NewGuid()));
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        if (_manager != null) await _manager.UnloadDevices();
        _factory?.Dispose();
    }
}

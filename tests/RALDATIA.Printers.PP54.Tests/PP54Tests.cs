using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using Xunit;

namespace RALDATIA.Printers.PP54.Tests;

/// <summary>
/// The PP54 as the agent runs it: devices.xml beside the program, the driver found by MEF in the
/// output folder, the printer at 127.0.0.1. The printer's command bytes are not in the tree, so a
/// listener that accepts and stays silent is all a stand-in can be: the SDK's start-up exchange
/// then ends with its own answer, printer not found, and the agent keeps the device as an error
/// device (print and status need a started printer).
/// </summary>
public class PP54Tests : IAsyncLifetime
{
    private readonly Hub _hub = new();
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private DeviceFactory _factory;
    private DeviceManager _manager;

    public Task InitializeAsync()
    {
        _listener.Start();
        return Task.CompletedTask;
    }

    public async Task DisposeAsync()
    {
        if (_manager != null) await _manager.UnloadDevices();
        _factory?.Dispose();
        _listener.Stop();
    }

    /// <summary>devices.xml with the PP54 at the listener's port, and the agent's device manager.</summary>
    private void CreateManager()
    {
        var port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        File.WriteAllText(DeviceManager.GetDevicesFilePath(), $"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="ticket" Type="RALDATIA.Printers.PP54.PP54">
                <Options IpAddress="127.0.0.1" IpPort="{port}" />
              </Device>
            </Configuration>
            """);
        var services = new ServiceCollection()
            .AddSingleton<ISubscriber>(new Subscriber(_hub))
            .AddSingleton<IPublisher>(new Publisher(_hub))
            .BuildServiceProvider();
        _factory = new DeviceFactory(new NetCoreClassFactory(services));
        var settingsFile = Path.Combine(Path.GetTempPath(), $"pp54-tests-{Guid.NewGuid()}.json");
        File.WriteAllText(settingsFile, "{}");
        _manager = new DeviceManager(_factory, new AppSettingsProvider(settingsFile), new Publisher(_hub));
    }

    [Fact]
    public async Task StartUp_ReachesThePrinterAt127001_AndReportsTheSdkAnswer()
    {
        CreateManager();
        var connected = _listener.AcceptTcpClientAsync();

        await _manager.LoadDevices();

        // MEF found the driver, its start-up opened the SDK's link to the printer, and the SDK's
        // answer is what the agent reports for the device.
        using var client = await connected.WaitAsync(TimeSpan.FromSeconds(10));
        var device = Assert.Single(_manager.Devices);
        Assert.Equal("ticket", device.InstanceName);
        Assert.Equal(DeviceFunctionalClass.ErrorDevice, device.FunctionalClass);
        Assert.Equal("Unable to initialize ticket (RALDATIA.Printers.PP54.PP54): CybeNixException: ERR_PRNNOTFOUND - Printer not available",
            device.StateMessage);
    }

    /// <summary>
    /// A printer that answers the init command with 255 and the status command with a single
    /// byte: the start-up exchange ends with printer not found, and the SDK's shared port lock is
    /// free again. The replies are paced by time because the SDK's commands are empty here.
    /// </summary>
    [Fact]
    public async Task StartUp_WithAOneByteStatusReply_ReportsPrinterNotFound()
    {
        CreateManager();
        var printer = Task.Run(async () =>
        {
            var client = await _listener.AcceptTcpClientAsync();
            var stream = client.GetStream();
            await Task.Delay(500);
            await stream.WriteAsync(new byte[] { 255 });
            await Task.Delay(500);
            await stream.WriteAsync(new byte[] { 2 });
            return client;
        });

        await _manager.LoadDevices().WaitAsync(TimeSpan.FromSeconds(30));

        using var client = await printer;
        var device = Assert.Single(_manager.Devices);
        Assert.Equal("Unable to initialize ticket (RALDATIA.Printers.PP54.PP54): CybeNixException: ERR_PRNNOTFOUND - Printer not available",
            device.StateMessage);
    }
}

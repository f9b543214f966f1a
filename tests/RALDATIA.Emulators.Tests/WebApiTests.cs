using PubSub;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.LicensePlateRecognition.Emulator;
using RALDATIA.Messages;
using RALDATIA.WebApi.Controllers;
using Xunit;

namespace RALDATIA.Emulators.Tests;

/// <summary>
/// 100's controllers over the emulators loaded from devices.xml.
/// </summary>
[Collection(nameof(AgentDevices))]
public class WebApiTests(AgentDevices devices)
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private readonly IDeviceManager _manager = devices.DeviceManager;

    [Fact]
    public async Task BarcodeScannerEmulation_CodeReachesScanComplete()
    {
        var controller = new BarcodeScannersController(_manager);
        var scanner = _manager.GetBarcodeScanner("scanner");
        var scanned = new TaskCompletionSource<BarcodeScanResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        scanner.ScanComplete += (_, result) => scanned.TrySetResult(result);
        var published = Published<BarcodeScannedMessage>();

        controller.SetEmulationCode("scanner", "4006381333931");
        controller.ExecuteReadEmulationCode("scanner");

        Assert.Equal("4006381333931", (await scanned.Task.WaitAsync(Timeout)).Barcode);
        Assert.Equal("4006381333931", (await published.WaitAsync(Timeout)).Code);
        Assert.Equal(DeviceStatus.Operational, (await controller.GetScannerStatus("scanner")).DeviceStatus);
    }

    [Fact]
    public async Task LicensePlateRecognitionEmulator_PlateReachesItsEventAndTheRoute()
    {
        var emulator = (LicensePlateRecognitionEmulator)_manager.GetLicensePlateRecognition("plates");
        var published = Published<LicensePlateRecognizedMessage>();

        emulator.RecognizeLicensePlate = "B-AB 123";
        emulator.Recognize.Execute(null);

        var message = await published.WaitAsync(Timeout);
        Assert.Equal(("plates", "B-AB 123"), (message.DeviceName, message.LicensePlate));
        Assert.Equal("B-AB 123", new LicensePlateRecognitionController(_manager).GetLastLicensePlate("plates")!.LicensePlate);
    }

    [Fact]
    public void Devices_ListsEveryConfiguredDeviceWithItsState()
    {
        var list = new DevicesController(_manager).Get()!;

        Assert.Equal(15, list.Length);
        Assert.DoesNotContain(list, d => d.FunctionalClass == "ErrorDevice");
        var scanner = Assert.Single(list, d => d.InstanceName == "scanner");
        // State and class come out under the enums' own member names, not their aliases (Ready, CodeScanner...).
        Assert.Equal(("Barcode", "BarcodeScanner", "Initialized"), (scanner.ModelName, scanner.FunctionalClass, scanner.State));
    }

    private Task<T> Published<T>()
    {
        var received = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        devices.Hub.Subscribe<T>(received, m => received.TrySetResult(m));
        return received.Task;
    }
}

using System.Net.Http.Json;
using System.Text.Json.Nodes;
using GalraNo.UserManagement.Client;
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNoServer;
using PubSub;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.LicensePlateRecognition.Emulator;
using RALDATIA.Messages;
using RALDATIA.WebApi.Abstractions;
using RALDATIA.WebApi.Application.CallLogs;
using RALDATIA.WebApi.Controllers;
using Xunit;

namespace RALDATIA.Emulators.Tests;

/// <summary>
/// Issue 3 jobs 7, 11, 13 and 14: 100's controllers over the emulators loaded from devices.xml, and
/// CallLogsManager against the platform stand-in.
/// </summary>
[Collection(nameof(AgentDevices))]
public class WebApiTests(AgentDevices devices)
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private readonly IDeviceManager _manager = devices.DeviceManager;

    [Fact]
    public async Task Job07_BarcodeScannerEmulation_CodeReachesScanComplete()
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
    public async Task Job11_LicensePlateRecognitionEmulator_PlateReachesItsEventAndTheRoute()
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
    public void Job13_Devices_ListsEveryConfiguredDeviceWithItsState()
    {
        var list = new DevicesController(_manager).Get()!;

        Assert.Equal(15, list.Length);
        Assert.All(list, d => Assert.NotEqual(nameof(ErrorDevice), d.ModelName));
        var scanner = Assert.Single(list, d => d.InstanceName == "scanner");
        Assert.Equal(("Barcode", DeviceState.Initialized.ToString()), (scanner.ModelName, scanner.State));
    }

    [Fact]
    public async Task Job14_CallLogsManager_CallStepsReachThePlatformCallLog()
    {
        var baseUrl = GalraNoServerHost.Start(0);
        using var http = new HttpClient { BaseAddress = new Uri(baseUrl + "user-management/") };
        var manager = new CallLogsManager(new CallLogsClient(http));
        var none = CancellationToken.None;

        var id = await manager.CreateCallLog(new CreateCallLogRequest { Status = CallStatus.Pending, CallerDisplayName = "Visitor" }, none);
        var callId = Guid.NewGuid();
        await manager.CallInitiated(id, callId, none);
        Assert.Equal(callId.ToString(), (await CallLog()).Value["callId"]!.GetValue<string>());
        await manager.CallConnected(id, "ext-1", none);
        Assert.Equal("ext-1", (await CallLog()).Value["externalCallId"]!.GetValue<string>());
        await manager.CallCompleted(id, "Reception", none);
        Assert.Equal((int)CallStatus.Completed, (await CallLog()).Status);
        await manager.CallFailed(id, 486, "Busy here", none);
        Assert.Equal(((int)CallStatus.Failed, 486), ((await CallLog()).Status, (await CallLog()).Value["callEndReasonCode"]!.GetValue<int>()));
        await manager.CallCancelled(id, CallStatus.Declined, none);
        Assert.Equal((int)CallStatus.Declined, (await CallLog()).Status);

        async Task<(int Status, JsonObject Value)> CallLog()
        {
            var item = (await http.GetFromJsonAsync<JsonObject>($"call-logs/{id}"))!;
            return (item["status"]!.GetValue<int>(), item);
        }
    }

    private Task<T> Published<T>()
    {
        var received = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        devices.Hub.Subscribe<T>(received, m => received.TrySetResult(m));
        return received.Task;
    }
}

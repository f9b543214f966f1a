using System.Net.Http.Json;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc;
using Quartz;
using Quartz.Impl.Matchers;
using GalraNo.OrderManagement.Abstractions.Models;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.TeamsClient;
using RALDATIA.BarcodeScanner.Emulator;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.LicensePlateRecognition.Emulator;
using RALDATIA.Plugin.FenreMex;
using RALDATIA.Plugin.OrderStation;
using RALDATIA.Plugin.OrderStation.Controllers;
using RALDATIA.Plugin.OrderStation.Interfaces;
using RALDATIA.Plugin.OrderStation.Jobs;
using RALDATIA.Plugin.Parking;
using RALDATIA.Plugin.RoomBooking;
using RALDATIA.Services.ExternalCommands;
using RALDATIA.Services.ExternalCommands.Commands;
using Unity;
using Xunit;

namespace RALDATIA.Plugins.Tests;

[Collection(nameof(Agent))]
public class PluginTests(Agent agent)
{
    [Fact]
    public void PluginsRunner_LoadsTheFourPluginsFromThePluginsFolder()
    {
        Assert.Equal(
            new[] { "CheckIn", "OrderStation", "Parking", "RoomBooking" },
            agent.Runner.PluginInfos.Select(x => x.Type.Name).Order().ToArray());
        Assert.NotNull(agent.Runner.FindPlugin("pickUp"));
        // OrderStation's Teams client needs Microsoft.Graph, which the agent's own folder lacks: the plug-in's folder holds it.
        var orderStation = Path.Combine(agent.Runner.PluginsFolderPath, "RALDATIA.Plugin.OrderStation", "RALDATIA.Plugin.OrderStation.dll");
        Assert.Equal(Path.Combine(Path.GetDirectoryName(orderStation), "Microsoft.Graph.dll"),
            new AssemblyDependencyResolver(orderStation).ResolveAssemblyToPath(new AssemblyName("Microsoft.Graph")));
    }

    [Fact]
    public async Task Parking_GrantedPlateOpensTheBarrierAndTheLastPlateIsReplayed()
    {
        await agent.Post("parking-management/licensePlates", new { licensePlate = "B-AB 123" });
        var controller = agent.Container.Resolve<ParkingController>();
        var barrier = agent.Devices.GetLock("lock");
        // Parking.Run loads the gate configuration from the platform once the devices are loaded.
        await Agent.Until(() => Task.FromResult(agent.Container.Resolve<ParkingManager>().GetEntranceLicensePlate() != null));
        await barrier.Lock(1);

        var camera = (LicensePlateRecognitionEmulator)agent.Devices.FindDevice(DeviceFunctionalClass.LicensePlateRecognition, "plates");
        camera.RecognizeLicensePlate = "B-AB 123";
        camera.Recognize.Execute(null);
        await Agent.Until(() => Task.FromResult(!barrier.IsLockedWriteLastState(1)));

        var last = Assert.IsType<EntranceLicensePlateDto>(Assert.IsType<OkObjectResult>(controller.GetEntranceLicensePlate().Result).Value);
        Assert.Equal(("plates", "B-AB 123"), (last.DeviceHardwareName, last.LicensePlate));

        await barrier.Lock(1);
        var replay = await controller.ReplayLastLicensePlate(0);
        Assert.Equal("B-AB 123", ((ScheduledLicensePlateReplayDto)Assert.IsType<AcceptedResult>(replay.Result).Value).LicensePlate);
        await Agent.Until(() => Task.FromResult(!barrier.IsLockedWriteLastState(1)));

        await controller.ReplayLastLicensePlate(600);
        Assert.IsType<OkResult>(controller.CancelReplayLastLicensePlate());
        Assert.IsType<NoContentResult>(controller.CancelReplayLastLicensePlate());
    }

    [Fact]
    public async Task RoomBooking_FutureMeetingsOfTheConfiguredRoom()
    {
        var room = new { id = Agent.RoomId };
        var other = new { id = Guid.NewGuid() };
        var ours = await (await agent.Platform.PostAsJsonAsync("roombooking/meetings", new { name = "Standup", rooms = new[] { room }, endDate = DateTime.UtcNow.AddHours(1) })).Content.ReadFromJsonAsync<Guid>();
        await agent.Post("roombooking/meetings", new { name = "Elsewhere", rooms = new[] { other }, endDate = DateTime.UtcNow.AddHours(1) });
        await agent.Post("roombooking/meetings", new { name = "Over", rooms = new[] { room }, endDate = DateTime.UtcNow.AddHours(-1) });

        var meetings = await agent.Container.Resolve<RoomBookingController>().GetMeetingsInFuture();

        Assert.Equal(ours, Assert.Single(meetings).Id);
    }

    [Fact]
    public async Task OrderStation_StorageUnlocksWithGreenLedAndLocksAgain()
    {
        var storageId = Guid.NewGuid();
        var lck = agent.Devices.GetLock("lock");
        var led = agent.Devices.GetLed("led");
        await agent.Post("order-management/stationHardware", new
        {
            enabled = true,
            storages = new[] { new { id = storageId, enabled = true, lockDeviceHardwareId = lck.Id, lockPort = 5, ledDeviceHardwareId = led.Id, ledPort = 1 } },
        });
        var controller = agent.Container.Resolve<StationController>();

        Assert.IsType<OkResult>(await controller.UnlockStorage(storageId, new UnlockStorageDto()));
        Assert.False(lck.IsLockedWriteLastState(5));
        Assert.Equal(System.Drawing.Color.FromArgb(0, 255, 0), led.LastColor(1));
        var state = Assert.IsType<Dictionary<Guid, RALDATIA.Agent.Shared.Models.LockStateDto>>(((OkObjectResult)(await controller.GetStoragesLocksState()).Result).Value);
        Assert.False(state[storageId].LockLocked);

        Assert.IsType<OkResult>(await controller.LockStorage(storageId));
        Assert.True(lck.IsLockedWriteLastState(5));
    }

    [Fact]
    public async Task OrderStation_AFailedFirstConfigurationLoadIsRetried()
    {
        var calls = 0;
        var platform = Fake<IGalraNoOrderStationClient>.Create(v => v["GetTerminalState"] = (Func<CancellationToken, Task<StationHardware>>)(_ =>
            ++calls == 1 ? Task.FromException<StationHardware>(new HttpRequestException("The platform cannot be reached.")) : Task.FromResult(new StationHardware { Storages = [] })));
        var manager = new StationManager(platform, agent.Container.Resolve<IHealthService>(), agent.Devices, agent.Container.Resolve<INotificationManager>());

        await Assert.ThrowsAnyAsync<Exception>(manager.GetStoragesLocksState);
        Assert.Empty(await manager.GetStoragesLocksState());
    }

    [Fact]
    public async Task OrderStation_PayKeepsTheReceiptNumberAndTheEndOfDayJobReportsToThePlatform()
    {
        var controller = agent.Container.Resolve<StationController>();

        var paid = (PaymentResponse)await controller.Pay(new PayDto { Amount = 10 });
        var terminal = (await agent.Platform.GetFromJsonAsync<JsonObject>("order-management/paymentTerminals"))!["items"]![0]!;
        Assert.Equal(paid.ReceiptNr, terminal["lastReceiptNumber"]!.GetValue<long>());
        Assert.False(controller.Abort());

        // OrderStation.Run scheduled the end-of-day job on the device's cron; fire it now.
        var jobKey = (await agent.Scheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup()))
            .Single(k => agent.Scheduler.GetJobDetail(k).Result!.JobType == typeof(EndOfDayJob));
        await agent.Scheduler.TriggerJob(jobKey);
        JsonNode report = null;
        await Agent.Until(async () => (report = (await agent.Platform.GetFromJsonAsync<JsonObject>("order-management/reports"))!["items"]!.AsArray().FirstOrDefault()) != null);
        Assert.Equal("56094997", report!["terminalId"]!.GetValue<string>());
        Assert.Contains("Kassenschnitt", report["text"]!.GetValue<string>());
        Assert.Equal(agent.Variables["device_location_ID"], report["locationId"]!.GetValue<string>());
    }

    [Fact]
    public async Task OrderStation_ARefusedCommandLeavesTheRunningPaymentItsSlot()
    {
        var controller = agent.Container.Resolve<StationController>();
        // The emulator waits on an amount of 3 until the payment is aborted.
        var running = controller.Pay(new PayDto { Amount = 3 });

        await Assert.ThrowsAsync<DeviceOperationException>(() => controller.Pay(new PayDto { Amount = 10 }));
        await Assert.ThrowsAsync<DeviceOperationException>(() => controller.Pay(new PayDto { Amount = 10 }));
        Assert.True(controller.Abort());
        await Assert.ThrowsAsync<DeviceOperationException>(() => running);
    }

    [Fact]
    public async Task OrderStation_SessionForwardsBarcodesAndBotCommandsReplyInTheChannel()
    {
        // 122 TeamsClient always calls graph.microsoft.com (no base-URL setting): the channel is recorded at ITeamsClient.
        var channel = new TeamsChannel();
        agent.Container.RegisterInstance<ITeamsClient>(channel);
        var sessions = agent.Container.Resolve<SessionsController>();
        Assert.False((await sessions.Start("Anna")).Success); // no teams_* device variables: chat is off

        var credentials = await (await agent.Platform.PostAsJsonAsync("credentials-management/credentials", new { name = "Teams", token = "graph-token" })).Content.ReadFromJsonAsync<Guid>();
        agent.Variables["teams_credentials_id"] = credentials.ToString();
        agent.Variables["teams_team_id"] = "team-1";
        agent.Variables["teams_channel_id"] = "channel-1";
        Assert.True((await sessions.Start("Anna")).Success);
        var scanner = (BarcodeScannerEmulator)agent.Devices.FindDevice(DeviceFunctionalClass.BarcodeScanner, "scanner");
        scanner.ReadCode = "4006381333931";
        scanner.Read.Execute(null);
        await Agent.Until(() => Task.FromResult(channel.Sent.Count == 2));
        Assert.True((await sessions.Stop()).Success);
        Assert.False((await sessions.Stop()).Success);

        // The bot's "Pay" arrives as a ProcessInPlugin command for "pickUp" (077 CommandsProcessor).
        await new CommandsProcessor(agent.Devices, agent.Runner).Process(new ProcessInPlugin
        {
            PluginName = "pickUp", CommandName = "pay", CommandData = """{"ContextId":"ctx-7","Amount":12.5}""",
        });
        var receipt = (await agent.Platform.GetFromJsonAsync<JsonObject>("order-management/paymentTerminals"))!["items"]![0]!["lastReceiptNumber"]!.GetValue<long>();
        Assert.Equal(new[]
        {
            "graph-token team-1/channel-1: " + string.Format(Localization.StartSession, "Anna"),
            "graph-token team-1/channel-1/post-1: 4006381333931",
            "graph-token team-1/channel-1/post-1: " + Localization.StopSession,
            "graph-token team-1/channel-1/ctx-7: " + string.Format(Localization.CommandPay_Completed, receipt),
        }, channel.Sent);
    }

    private sealed class TeamsChannel : ITeamsClient
    {
        private string _token;
        public List<string> Sent { get; } = new();
        public void SetToken(string token) => _token = token;

        public Task SendMessage(string teamId, string channelId, string messageId, string text)
        {
            lock (Sent) Sent.Add($"{_token} {teamId}/{channelId}/{messageId}: {text}");
            return Task.CompletedTask;
        }

        public Task<string> CreatePost(string teamId, string channelId, string text)
        {
            lock (Sent) Sent.Add($"{_token} {teamId}/{channelId}: {text}");
            return Task.FromResult("post-1");
        }
    }

    [Fact]
    public async Task CheckIn_ReadsTheCardAndAppendsTheRowToTheCsvFile()
    {
        ((IRfidReaderEmulator)agent.Devices.GetRfidReader("rfid")).SetCode("04A1B2C3");

        var read = await agent.Container.Resolve<CheckInController>()
            .ReadRfid(new CheckInCommand { Code = "E-7", TimeOut = 5, RfidReaderInstanceName = "rfid" });

        Assert.True(read);
        var row = Assert.Single(File.ReadAllLines(agent.CheckInFile));
        Assert.Matches(@"^04A1B2C3;\d{8};\d{6};E-7;CheckIn;;;;;;;;;$", row);
    }
}

using System.Buffers.Text;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using Microsoft.Extensions.Logging.Abstractions;
using NLog;
using NLog.Config;
using PubSub;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Domain;
using RALDATIA.Locks.Emulator;
using RALDATIA.Services.Implementations;
using RALDATIA.Services.Nlog;
using Xunit;

namespace RALDATIA.Services.Tests;

/// <summary>The agent services that talk to the platform, against stubs/GalraNoServer on 127.0.0.1.</summary>
public class PlatformJobsTests
{
    private static GalraNoDeviceManagementClient Client(Platform platform, ICommunicationDataProvider device = null) =>
        new(platform.UrlHelper, null, device ?? platform.Device);

    private static async Task<JsonObject> Get(Platform platform, string url) =>
        (await platform.Admin.GetFromJsonAsync<JsonObject>(url))!;

    [Fact]
    public async Task HeartBeat_SendsStateWithLoadedHardware_AndHealthTracksPlatformCalls()
    {
        using var agent = new Agent();
        Agent.WriteDevicesFile($"<Configuration>{Agent.LockDeviceXml("door")}</Configuration>");
        await agent.Devices.LoadDevices();
        var health = new HealthService(new Publisher(agent.Hub));
        var noToken = Fake<ICommunicationDataProvider>.Create(v =>
        {
            v["DeviceId"] = agent.Platform.DeviceId;
            v["CanCommunicateToPlatform"] = true;
            v["IsApplicationOnlineMode"] = true;
        });
        HeartBeatService HeartBeat(ICommunicationDataProvider device) => new(agent.Devices, agent.Factory, health,
            Client(agent.Platform, device), agent.Platform.Settings,
            Fake<IHistoryService>.Create(v => v["GetCurrentPlayingHistoriesIds"] = Array.Empty<Guid>()),
            Fake<IUpdateStatusProvider>.Create(_ => { }), device, Fake<IRendererVersionManager>.Create(_ => { }),
            Fake<IDeviceStatusProvider>.Create(_ => { }));

        await HeartBeat(noToken).SendHeartBeat();
        var failedState = health.PlatformState;
        var failedMessage = health.PlatformStateMessage;
        await HeartBeat(agent.Platform.Device).SendHeartBeat(memorySize: 1024);

        Assert.Equal(HealthState.Error, failedState);
        Assert.StartsWith("Error call Platform API. Action: Send fwPlayer status.", failedMessage);
        Assert.Equal(HealthState.Ok, health.PlatformState);
        var state = await Get(agent.Platform, $"device-management/deviceStates/{agent.Platform.DeviceId}");
        Assert.Equal((int)DeviceStatus.Online, (int)state["status"]!);
        Assert.Equal(1024, (long)state["memorySize"]!);
        var hardware = Assert.Single(state["deviceHardwareStates"]!.AsArray())!;
        Assert.Equal("door", (string)hardware["name"]!);
        Assert.Equal(Agent.LockEmulatorId, Guid.Parse((string)hardware["hardwareId"]!));
    }

    [Fact]
    public async Task DeviceLogs_GoFromTheNLogTargetToThePlatform()
    {
        using var platform = new Platform();
        var sendLogs = new SendLogsService(Client(platform), new HealthService(new Publisher(new Hub())), platform.Device,
            Fake<ISettingsProvider>.Create(v => v["StoreLogs"] = true), platform.Settings);
        LogManager.Configuration = new LoggingConfiguration();
        NlogHelper.CreateLoggerForPlatform(sendLogs);

        LogManager.GetLogger("Door").Warn("door jammed");
        sendLogs.Start();

        JsonObject log = null;
        await Agent.Until(() => (log = Get(platform, $"device-management/devices/logs?deviceId={platform.DeviceId}").Result["items"]!
            .AsArray().OfType<JsonObject>().FirstOrDefault(l => ((string)l["message"])?.Contains("door jammed") == true)) != null);
        LogManager.Configuration = null;
        await sendLogs.Shutdown();
        Assert.Equal("[Door] door jammed ", (string)log["message"]);
        Assert.Equal((int)LogType.ERROR, (int)log["logType"]!);
    }

    [Fact]
    public async Task Activation_SendsTheLoadedHardware_AndReturnsDeviceAndTokens()
    {
        using var agent = new Agent();
        await agent.Platform.Post("device-management/activationCodes", new { code = "ACT-1" });
        Agent.WriteDevicesFile($"<Configuration>{Agent.LockDeviceXml("door")}</Configuration>");
        var client = Client(agent.Platform);
        var hardware = new HardwareService(agent.Factory, client, agent.Devices);
        var activation = new ActivationService(agent.Devices, agent.Factory, hardware, client);

        await hardware.StartDeviceManagerService();
        var wrong = await activation.Activate("WRONG");
        var result = await activation.Activate("ACT-1");

        Assert.False(wrong.IsSuccess);
        Assert.Equal("Activation code 'WRONG' not found.", wrong.Message);
        Assert.True(result.IsSuccess);
        Assert.NotEmpty(result.Data.Tokens.RefreshToken);
        var registered = Assert.Single((await Get(agent.Platform, $"device-management/devices/{result.Data.DeviceId}/hardwares"))["items"]!.AsArray())!;
        Assert.Equal("door", (string)registered["name"]!);
        Assert.Equal(Agent.LockEmulatorId, Guid.Parse((string)registered["hardwareId"]!));
    }

    [Fact]
    public async Task HardwareSync_WritesTheDevicesFile_ThatDeviceManagerLoads()
    {
        using var agent = new Agent();
        await agent.Platform.Post("device-management/hardwares", new
        {
            deviceId = agent.Platform.DeviceId, hardwareId = Agent.LockEmulatorId, name = "gate", config = "<Options />"
        });
        var hardware = new HardwareService(agent.Factory, Client(agent.Platform), agent.Devices);

        var written = await hardware.UpdateDeviceHardware();
        await hardware.StartDeviceManagerService();

        Assert.True(written);
        Assert.True(await hardware.WaitForDevicesLoaded(5));
        Assert.Contains("InstanceName=\"gate\"", File.ReadAllText(DeviceManager.GetDevicesFilePath()));
        Assert.IsType<LockEmulator>(agent.Devices.GetLock("gate"));
    }

    private class TokenStorage : IRefreshTokenStorage
    {
        public string RefreshToken { get; private set; }
        public void SetRefreshToken(string refreshToken) => RefreshToken = refreshToken;
    }

    [Fact]
    public async Task Tokens_AreRequestedWhenNoneStored_AndRefreshedWithTheStoredRefreshToken()
    {
        using var platform = new Platform();
        var storage = new TokenStorage();
        CommunicationDataManager manager = null;
        manager = new CommunicationDataManager(new Lazy<IDeviceManagementClient>(() => new GalraNoDeviceManagementClient(platform.UrlHelper, null, manager)),
            storage, NullLogger<CommunicationDataManager>.Instance) { IsApplicationOnlineMode = true };
        using var stop = new CancellationTokenSource();

        await manager.RequestTokensIfNecessary(platform.DeviceId);
        var (firstAccess, firstRefresh) = (manager.AccessToken, storage.RefreshToken);
        await manager.Init(stop.Token);
        var afterInit = manager.AccessToken;
        // An access token about to expire (its exp claim within three minutes) is refreshed with the stored refresh token.
        manager.AccessToken = "eyJhbGciOiJub25lIn0." + Base64Url.EncodeToString(Encoding.UTF8.GetBytes(
            $"{{\"exp\":{DateTimeOffset.UtcNow.AddMinutes(1).ToUnixTimeSeconds()}}}")) + ".";
        await manager.Init(stop.Token);
        stop.Cancel();

        Assert.NotEmpty(firstAccess);
        Assert.NotEmpty(firstRefresh);
        Assert.Equal(firstAccess, afterInit);
        Assert.NotEqual(firstAccess, manager.AccessToken);
        Assert.NotEqual(firstRefresh, storage.RefreshToken);
        Assert.NotEmpty(storage.RefreshToken);
        // Only the refreshed token is good now.
        var stale = Fake<ICommunicationDataProvider>.Create(v => { v["DeviceId"] = platform.DeviceId; v["AccessToken"] = firstAccess; });
        Assert.Equal(401, (await Assert.ThrowsAsync<Flurl.Http.FlurlHttpException>(() => Client(platform, stale).GetDeviceVariables())).StatusCode);
        Assert.Empty(await Client(platform, manager).GetDeviceVariables());
    }
}

using System.Net.Http.Json;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using GalraNo.Common.Domain.Enums;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.HostedServices;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using Unity;
using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>
/// The platform's push channel ({DeviceManagementUrl}/devicemanagement-hub of the stand-in) reaches
/// the handlers of the agent's DeviceManagementClientSignalRHostedService, the hosted service the online app started.
/// </summary>
[Collection(nameof(OnlineAgentHost))]
public class PushChannelTests(OnlineAgentHost agent) : IAsyncLifetime
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private readonly DeviceManagementClientSignalRHostedService _service =
        agent.App.Services.GetServices<IHostedService>().OfType<DeviceManagementClientSignalRHostedService>().Single();

    public Task InitializeAsync() => AgentHostExtensions.Until(() => _service.HubConnection?.State == HubConnectionState.Connected);

    public Task DisposeAsync() => Task.CompletedTask;

    private Task Push(string method, params object[] args) =>
        agent.Http.PostAsJsonAsync(new Uri(new Uri(agent.PlatformUrl), "device-management/test/push/" + method), args);

    [Fact]
    public async Task HardwareCommand_ReachesTheDevice()
    {
        var lockDevice = (ILock)agent.Devices.FindDevice(RALDATIA.Devices.Shared.DeviceFunctionalClass.Lock, "lock");
        await lockDevice.Lock(5);
        var opened = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        lockDevice.DoorReadStateChanged += (_, number, closed) => { if (!closed) opened.TrySetResult(number); };

        await Push("HardwareCommand", new { hardwareType = 8, hardwareName = "lock", commandName = "unlock", commandData = "{\"Number\":5,\"AutoLockTime\":60000}" });

        Assert.Equal(5, await opened.Task.WaitAsync(Timeout));
    }

    [Fact]
    public async Task RestartPlaybackAndCredentialsUpdated_ArePublished()
    {
        var restart = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var credentials = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        agent.Hub.Subscribe<RestartPlaybackMessage>(this, _ => restart.TrySetResult());
        agent.Hub.Subscribe<CredentialsUpdatedMessage>(this, _ => credentials.TrySetResult());

        await Push("RestartPlayback");
        await Push("CredentialsUpdated", Guid.NewGuid());

        await restart.Task.WaitAsync(Timeout);
        await credentials.Task.WaitAsync(Timeout);
    }

    [Fact]
    public async Task VariablesUpdated_BringsInTheVariableAddedOnThePlatform()
    {
        var deviceInfo = agent.Container.Resolve<IDeviceInfoProvider>();
        await agent.Http.PostAsJsonAsync(new Uri(new Uri(agent.PlatformUrl), "device-management/deviceVariables"),
            new { deviceId = agent.DeviceId, name = "farewell", type = 1, values = new { en = "Goodbye" } });

        await Push("VariablesUpdated");

        await AgentHostExtensions.Until(() => deviceInfo.DeviceVariables.Any(v => v.Name == "farewell"));
    }

    [Fact]
    public async Task EventSolutionFile_IsDownloadedAndKeptByTheCleanUp()
    {
        var created = await agent.Http.PostAsJsonAsync(new Uri(new Uri(agent.PlatformUrl), "file-storage/Files/createAndUpload"),
            new { name = "event.json", contentType = "application/json", content = Convert.ToBase64String("{}"u8.ToArray()) });
        var fileId = await created.Content.ReadFromJsonAsync<Guid>();
        var downloads = agent.Container.Resolve<IDownloadService>();
        var downloaded = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        downloads.ContentUpdated += (_, e) => { if (e.ContentId == fileId) downloaded.TrySetResult(); };

        await Push("ContentPublished", ContentType.EventSolution, fileId);
        await downloaded.Task.WaitAsync(Timeout);
        // The clean-up that follows every download pass.
        agent.Container.Resolve<ICleanupService>().CleanFiles();

        Assert.True(File.Exists(FilesHelper.GetFilePath(FilesHelper.FilesFolderPath, fileId.ToString())));
    }
}

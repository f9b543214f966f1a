using System.Net.Http.Json;
using Microsoft.AspNetCore.SignalR.Client;
using RALDATIA.Agent.HostedServices;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using Unity;
using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>
/// Issue 6 job 8: the platform's push channel ({DeviceManagementUrl}/devicemanagement-hub of the stand-in) reaches
/// the handlers of the agent's DeviceManagementClientSignalRHostedService (online mode's hosted service).
/// </summary>
[Collection(nameof(AgentHost))]
public class PushChannelTests(AgentHost agent) : IAsyncLifetime
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private readonly DeviceManagementClientSignalRHostedService _service = agent.Container.Resolve<DeviceManagementClientSignalRHostedService>();

    public async Task InitializeAsync()
    {
        await _service.StartAsync(CancellationToken.None);
        await AgentHostExtensions.Until(() => _service.HubConnection.State == HubConnectionState.Connected);
    }

    public async Task DisposeAsync() => await _service.HubConnection.DisposeAsync();

    private Task Push(string method, params object[] args) =>
        agent.Http.PostAsJsonAsync(new Uri(new Uri(agent.PlatformUrl), "device-management/test/push/" + method), args);

    [Fact]
    public async Task Job8_HardwareCommand_ReachesTheDevice()
    {
        var lockDevice = (ILock)agent.Devices.FindDevice(RALDATIA.Devices.Shared.DeviceFunctionalClass.Lock, "lock");
        await lockDevice.Lock(5);
        var opened = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        lockDevice.DoorReadStateChanged += (_, number, closed) => { if (!closed) opened.TrySetResult(number); };

        await Push("HardwareCommand", new { hardwareType = 8, hardwareName = "lock", commandName = "unlock", commandData = "{\"Number\":5,\"AutoLockTime\":60000}" });

        Assert.Equal(5, await opened.Task.WaitAsync(Timeout));
    }

    [Fact]
    public async Task Job8_RestartPlaybackAndCredentialsUpdated_ArePublished()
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
}

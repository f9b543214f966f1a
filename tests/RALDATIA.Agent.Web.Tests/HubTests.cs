using System.Text;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>The agent's SignalR hubs as Startup maps them.</summary>
[Collection(nameof(AgentHost))]
public class HubTests(AgentHost agent)
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    private async Task<HubConnection> Connect(string hub)
    {
        var connection = new HubConnectionBuilder().WithUrl(agent.Url + "/hubs/" + hub).Build();
        await connection.StartAsync();
        return connection;
    }

    [Fact]
    public async Task EmulatorScan_ReachesBarcodeScannersHubThroughNotificationManager()
    {
        await using var connection = await Connect("BarcodeScanners");
        var scanned = new TaskCompletionSource<(string, string)>(TaskCreationOptions.RunContinuationsAsynchronously);
        connection.On<string, string>("BarcodeScanned", (name, code) => scanned.TrySetResult((name, code)));

        (await agent.Http.PutAsync("api/BarcodeScanners/emulation/scanner/code",
            new StringContent("\"4006381333931\"", Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
        (await agent.Http.PostAsync("api/BarcodeScanners/emulation/scanner/read", null)).EnsureSuccessStatusCode();

        Assert.Equal(("scanner", "4006381333931"), await scanned.Task.WaitAsync(Timeout));
    }

    [Fact]
    public async Task BusHub_BroadcastsToEveryClient()
    {
        await using var sender = await Connect("Bus");
        await using var listener = await Connect("Bus");
        var received = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        listener.On<string>("BroadcastMessage", m => received.TrySetResult(m));

        await sender.InvokeAsync("BroadcastMessage", "{\"screen\":\"welcome\"}");

        Assert.Equal("{\"screen\":\"welcome\"}", await received.Task.WaitAsync(Timeout));
    }
}

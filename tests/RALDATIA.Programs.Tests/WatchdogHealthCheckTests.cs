using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Channels;
using RALDATIA.Common;
using RALDATIA.UI.Common;
using RALDATIA.Watchdog;
using Xunit;

namespace RALDATIA.Programs.Tests;

/// <summary>
/// The watchdog's health loop against a player web server on 127.0.0.1. The registry does not
/// exist here, so the helpers read "no player state, no update running": the loop probes the
/// health URL from the settings. A process named like the player stands in for it, so a restart
/// shows as that process being killed.
/// </summary>
public class WatchdogHealthCheckTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("watchdog").FullName;
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private readonly Process _player;

    public WatchdogHealthCheckTests()
    {
        var exe = Path.Combine(_dir, "evberia.player");
        File.Copy("/bin/sleep", exe);
        File.SetUnixFileMode(exe, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        _player = Process.Start(exe, "300");
    }

    [Fact]
    public async Task HealthyPlayerIsLeftRunning()
    {
        var states = StartWatchdog("Healthy", out var service);

        Assert.Equal(AgentState.Healthy, await states.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(20)));
        Assert.Equal(AgentState.Healthy, await states.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(20)));
        service.StopCheck();

        Assert.False(_player.HasExited);
    }

    /// <summary>
    /// Any other body counts as unhealthy, even with status 200: after the start-up grace period
    /// the player process is killed and started again.
    /// </summary>
    [Fact]
    public async Task UnhealthyPlayerIsRestarted()
    {
        var states = StartWatchdog("Degraded", out var service);

        Assert.Equal(AgentState.Unhealthy, await states.ReadAsync().AsTask().WaitAsync(TimeSpan.FromSeconds(20)));
        await _player.WaitForExitAsync().WaitAsync(TimeSpan.FromSeconds(20));
        service.StopCheck();
    }

    private ChannelReader<AgentState> StartWatchdog(string body, out HealthCheckService service)
    {
        _listener.Start();
        _ = ServeAsync(body);
        var port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        var settingsPath = Path.Combine(_dir, "appsettings.json");
        File.WriteAllText(settingsPath,
            $"{{\"FWPlayerHealthCheck.Url\": \"http://127.0.0.1:{port}/health\", \"FWPlayerHealthCheck.IntervalSec\": 1, \"FWPlayerHealthCheck.WaitAfterStartSec\": 0}}");

        var states = Channel.CreateUnbounded<AgentState>();
        service = new HealthCheckService(new AppSettingsProvider(settingsPath));
        service.CheckStatusChanged += (_, e) => states.Writer.TryWrite(e.State);
        service.StartCheck();
        return states.Reader;
    }

    private async Task ServeAsync(string body)
    {
        try
        {
            while (true)
            {
                using var client = await _listener.AcceptTcpClientAsync();
                var stream = client.GetStream();
                var buffer = new byte[4096];
                await stream.ReadAsync(buffer);
                var response = $"HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}";
                await stream.WriteAsync(Encoding.ASCII.GetBytes(response));
            }
        }
        catch (Exception)
        {
            // listener stopped
        }
    }

    public void Dispose()
    {
        _listener.Stop();
        if (!_player.HasExited)
            _player.Kill();
        Directory.Delete(_dir, true);
    }
}

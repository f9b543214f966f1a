// Stand-in plumbing for the device stand-ins (not a device itself): what the driver sent, as each stand-in reads it,
// and the two ways a driver reaches its device here: a pseudo-terminal pair (serial) or a 127.0.0.1 listener (TCP/HTTP).
using System.Net;
using System.Net.Sockets;
using System.Threading.Channels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Devices.Stubs;

public abstract class StandIn : IDisposable
{
    private readonly Channel<string> _heard = Channel.CreateUnbounded<string>();

    /// <summary>Commands the driver sent, one entry per command, in the stand-in's own words.</summary>
    protected void Hear(string command)
    {
        Console.WriteLine("<- " + command);
        _heard.Writer.TryWrite(command);
    }

    /// <summary>Waits (at most <paramref name="seconds"/>) for the next command the driver sends that matches.</summary>
    public async Task<string> WaitFor(Func<string, bool> match, int seconds = 10)
    {
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(seconds));
        while (true)
        {
            var command = await _heard.Reader.ReadAsync(cts.Token);
            if (match(command)) return command;
        }
    }

    public Task<string> WaitFor(string command, int seconds = 10) => WaitFor(c => c == command, seconds);

    /// <summary>A line typed at the console when the stand-in runs by hand (a code to scan, a reading...).</summary>
    public virtual void Input(string line)
    {
    }

    public abstract void Dispose();
}

/// <summary>A serial device: the driver's PortName option is <see cref="PortName"/>.</summary>
public abstract class SerialStandIn : StandIn
{
    protected SerialLine Line { get; }

    public string PortName => Line.PortName;

    protected SerialStandIn()
    {
        Line = new SerialLine();
        Line.Received += Received;
    }

    protected abstract void Received(byte[] data);

    public override void Dispose() => Line.Dispose();
}

/// <summary>A TCP device: one connection at a time, each received chunk handed to <see cref="Received"/>.</summary>
public abstract class TcpStandIn : StandIn
{
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    private readonly CancellationTokenSource _stop = new();

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public string IpAddress => "127.0.0.1";

    protected TcpStandIn()
    {
        _listener.Start();
        _ = AcceptLoop();
    }

    private async Task AcceptLoop()
    {
        try
        {
            while (true)
            {
                var client = await _listener.AcceptTcpClientAsync(_stop.Token);
                _ = Serve(client);
            }
        }
        catch (Exception) when (_stop.IsCancellationRequested)
        {
        }
    }

    private async Task Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var buffer = new byte[1024];
            try
            {
                int n;
                while ((n = await stream.ReadAsync(buffer, _stop.Token)) > 0)
                {
                    await Received(stream, System.Text.Encoding.ASCII.GetString(buffer, 0, n));
                }
            }
            catch (Exception) when (_stop.IsCancellationRequested)
            {
            }
            catch (IOException)
            {
            }
        }
    }

    protected abstract Task Received(NetworkStream stream, string data);

    protected static Task Send(NetworkStream stream, string text) =>
        stream.WriteAsync(System.Text.Encoding.ASCII.GetBytes(text)).AsTask();

    public override void Dispose()
    {
        _stop.Cancel();
        _listener.Stop();
    }
}

/// <summary>An HTTP device: a small ASP.NET Core app on 127.0.0.1, port chosen by the system.</summary>
public abstract class HttpStandIn : StandIn
{
    private readonly WebApplication _app;

    /// <summary>host:port, as the drivers' IpAddress options take it.</summary>
    public string Address { get; }

    protected HttpStandIn()
    {
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        _app = builder.Build();
        Map(_app);
        _app.StartAsync().GetAwaiter().GetResult();
        var address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        Address = new Uri(address).Authority;
    }

    protected abstract void Map(WebApplication app);

    public override void Dispose() => _app.StopAsync().GetAwaiter().GetResult();
}

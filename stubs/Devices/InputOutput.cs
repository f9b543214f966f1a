// Stand-ins for the relay/lock controllers of 094 (Southco EA-A06), 029 (GalraNo Arduino I/O), 113 (Numato USB relay),
// 012 (Shelly, RPC over HTTP) and 084 (Tattile camera I/O, REST with a login token). Each keeps its outputs in memory
// and answers the driver's protocol; the commands are heard as the driver sent them.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Devices.Stubs;

/// <summary>EA-A06: "open3\r", "close3\r", "status3\r", "changemode\r"; status answers "opened3"/"closed3" (lock in
/// mode 1, door in mode 0; doors stay closed), changemode answers "Mode0"/"Mode1".</summary>
public sealed class Eaa06LockController : SerialStandIn
{
    private readonly LineSplitter _lines;
    private readonly HashSet<int> _open = new();
    private int _mode;

    public Eaa06LockController() => _lines = new LineSplitter(OnLine, '\r');

    protected override void Received(byte[] data) => _lines.Add(data);

    private void OnLine(string line)
    {
        Hear(line);
        if (line.StartsWith("open")) _open.Add(int.Parse(line[4..]));
        else if (line.StartsWith("close")) _open.Remove(int.Parse(line[5..]));
        else if (line == "changemode")
        {
            _mode = 1 - _mode;
            Line.Write($"Mode{_mode}\r");
        }
        else if (line.StartsWith("status"))
        {
            var port = int.Parse(line[6..]);
            var locked = !_open.Contains(port);
            Line.Write((_mode == 1 ? (locked ? "opened" : "closed") : "closed") + port + "\r");
        }
    }
}

/// <summary>GalraNo Arduino I/O board: "GetHardwareId", "SetOutput c s", "SetOutputTimer c s ms", one per line.</summary>
public sealed class ArduinoIoBoard : SerialStandIn
{
    public const string HardwareId = "f3253c08-9fc7-4384-8c53-aa9fc95bba3c";
    private readonly LineSplitter _lines;

    public ArduinoIoBoard()
    {
        _lines = new LineSplitter(OnLine, '\r', '\n');
        Line.Write("Started\n");
    }

    protected override void Received(byte[] data) => _lines.Add(data);

    private void OnLine(string line)
    {
        Hear(line);
        Line.Write(line == "GetHardwareId" ? $"HardwareId {HardwareId}\n" : "OK\n");
    }
}

/// <summary>Numato USB relay: "relay on 0\r", "ver\r"; echoes the command, "\n\r", the answer, then the prompt ">".</summary>
public sealed class NumatoRelay : SerialStandIn
{
    private readonly LineSplitter _lines;

    public NumatoRelay() => _lines = new LineSplitter(OnLine, '\r');

    protected override void Received(byte[] data) => _lines.Add(data);

    private void OnLine(string line)
    {
        Hear(line);
        Line.Write(line == "ver" ? "ver\n\r00000008\n\r>" : line + "\n\r>");
    }
}

/// <summary>Shelly Gen2 RPC: POST /rpc/Shelly.GetDeviceInfo, Switch.Set, Switch.GetStatus, Input.GetStatus.
/// Switch.Set is heard as "Switch.Set id on [toggle_after]".</summary>
public sealed class ShellyRelay : HttpStandIn
{
    private readonly Dictionary<int, bool> _switches = new();

    /// <summary>Input states Input.GetStatus reports.</summary>
    public Dictionary<int, bool> Inputs { get; } = new();

    protected override void Map(WebApplication app)
    {
        app.MapPost("/rpc/{method}", async (string method, HttpRequest request) =>
        {
            var body = await JsonNode.ParseAsync(request.Body) as JsonObject ?? new JsonObject();
            var id = (int?)body["id"] ?? 0;
            switch (method)
            {
                case "Shelly.GetDeviceInfo":
                    return Results.Json(new { id = "shellyplus1-stand-in", model = "SNSW-001X16EU", ver = "1.0.0" });
                case "Switch.GetStatus":
                    return Results.Json(new { id, output = _switches.GetValueOrDefault(id) });
                case "Input.GetStatus":
                    return Results.Json(new { id, state = Inputs.GetValueOrDefault(id) });
                case "Switch.Set":
                    var wasOn = _switches.GetValueOrDefault(id);
                    _switches[id] = (bool)body["on"]!;
                    Hear($"Switch.Set {id} {((bool)body["on"]! ? "on" : "off")}" +
                         (body["toggle_after"] is { } after ? " " + after : ""));
                    return Results.Json(new { was_on = wasOn });
                default:
                    return Results.NotFound();
            }
        });
    }
}

/// <summary>Tattile camera I/O, under /api/v1: GET security/login (Basic user:password) gives the token every
/// other call carries in x-user-token; relay outputs are "opened"/"closed", digital inputs "high"/"low".</summary>
public sealed class TattileIo : HttpStandIn
{
    public const string User = "admin";
    public const string Password = "stand-in";
    private const string Token = "token-1";
    private readonly Dictionary<int, bool> _closed = new();

    /// <summary>Digital inputs that read "high".</summary>
    public HashSet<int> HighInputs { get; } = new();

    protected override void Map(WebApplication app)
    {
        var api = app.MapGroup("/api/v1");
        api.MapGet("/security/login", (HttpRequest request) =>
        {
            var basic = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(User + ":" + Password));
            return request.Headers.Authorization == basic ? Results.Text($"\"{Token}\"\r\n") : Results.Unauthorized();
        });
        var system = api.MapGroup("/system").AddEndpointFilter(async (context, next) =>
            context.HttpContext.Request.Headers["x-user-token"] == Token ? await next(context) : Results.Unauthorized());
        system.MapGet("/device-description", () => Results.Json(new Dictionary<string, string>
        {
            ["device-description"] = "Vega stand-in", ["serial-number"] = "0001", ["firmware-version"] = "1.0"
        }));
        system.MapGet("/relay-output/{channel:int}", (int channel) => Results.Text($"\"{Status(channel)}\""));
        system.MapPost("/relay-output/{channel:int}/toggle", (int channel) =>
        {
            _closed[channel] = !_closed.GetValueOrDefault(channel);
            Hear($"toggle {channel} {Status(channel)}");
            return Results.Ok();
        });
        system.MapPost("/relay-output/{channel:int}", async (int channel, HttpRequest request) =>
        {
            var body = await JsonSerializer.DeserializeAsync<JsonObject>(request.Body);
            Hear($"set {channel} {body!["status"]} {body["duration"]}");
            return Results.Ok();
        });
        system.MapGet("/digital-input/{channel:int}", (int channel) =>
            Results.Text($"\"{(HighInputs.Contains(channel) ? "high" : "low")}\""));
    }

    private string Status(int channel) => _closed.GetValueOrDefault(channel) ? "closed" : "opened";
}

// Stand-ins for the LED controllers of 003 (Onn M4T tower light), 050 (Arduino LED board) and 022 (WLED, serial
// and HTTP). They take the driver's commands and remember them; nothing lights up.
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Devices.Stubs;

/// <summary>Onn tower light: 5-byte frames FF light buzzer flash AA, heard as "FF-02-01-01-AA".</summary>
public sealed class OnnTowerLight : SerialStandIn
{
    private readonly List<byte> _frame = new();

    protected override void Received(byte[] data)
    {
        foreach (var b in data)
        {
            if (_frame.Count == 0 && b != 0xFF) continue;
            _frame.Add(b);
            if (_frame.Count < 5) continue;
            Hear(BitConverter.ToString(_frame.ToArray()));
            _frame.Clear();
        }
    }
}

/// <summary>Arduino LED board: lines "Lnn-RRGGBB-ddd", heard as they are.</summary>
public sealed class ArduinoLedBoard : SerialStandIn
{
    private readonly LineSplitter _lines;

    public ArduinoLedBoard() => _lines = new LineSplitter(Hear, '\n');

    protected override void Received(byte[] data) => _lines.Add(data);
}

/// <summary>WLED over serial: {"v":true} is answered with the info line; state lines are heard.</summary>
public sealed class WledSerial : SerialStandIn
{
    private readonly LineSplitter _lines;

    public WledSerial() => _lines = new LineSplitter(OnLine, '\n');

    protected override void Received(byte[] data) => _lines.Add(data);

    private void OnLine(string line)
    {
        if (line == "{\"v\":true}") Line.Write(Wled.Info + "\n");
        else Hear(line);
    }
}

/// <summary>WLED over HTTP: GET /json/info, POST /json/state (the body is heard).</summary>
public sealed class WledHttp : HttpStandIn
{
    protected override void Map(WebApplication app)
    {
        app.MapGet("/json/info", () => Results.Text(Wled.InfoBody, "application/json"));
        app.MapPost("/json/state", async (HttpRequest request) =>
        {
            Hear(await new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync());
            return Results.Text("{\"success\":true}", "application/json");
        });
    }
}

internal static class Wled
{
    public const string InfoBody = "{\"name\":\"WLED\",\"ver\":\"0.14.0\",\"leds\":{\"count\":30}}";
    public const string Info = "{\"state\":{\"on\":true},\"info\":" + InfoBody + "}";
}

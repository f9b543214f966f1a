using System.Drawing;
using Devices.Stubs;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Led.Arduino;
using RALDATIA.Led.Onn;
using RALDATIA.Led.Wled;
using RALDATIA.LedDisplays.Migra;
using Xunit;

namespace RALDATIA.Drivers.Tests;

public class LedTests
{
    [Fact]
    public async Task Onn_tower_light_sets_colour_and_goes_off()
    {
        using var tower = new OnnTowerLight();
        await using var agent = await Agent.Load(Agent.Device<OnnType>("tower", new { tower.PortName }));
        var led = agent.Get<ILed>("tower");

        Agent.Ok(await led.On(1, Color.Red, false));
        await tower.WaitFor("FF-04-01-01-AA");
        Agent.Ok(await led.Off(1));
        await tower.WaitFor("FF-01-01-01-AA");
    }

    [Fact]
    public async Task Arduino_led_board_sets_colour_per_port()
    {
        using var board = new ArduinoLedBoard();
        await using var agent = await Agent.Load(Agent.Device<ArduinoType>("leds", new { board.PortName, PortsCount = 8 }));
        var led = agent.Get<ILed>("leds");

        Agent.Ok(await led.On(3, Color.FromArgb(0xFF, 0x80, 0x00), false));
        await board.WaitFor("L03-FF8000-300");
        Agent.Ok(await led.Off(3));
        await board.WaitFor("L03-000000-000");
    }

    [Fact]
    public async Task Wled_over_serial_answers_the_check_and_sets_segments()
    {
        using var wled = new WledSerial();
        await using var agent = await Agent.Load(Agent.Device<WledType>("wled", new { wled.PortName }));
        var led = agent.Get<ILed>("wled");

        Agent.Ok(await led.Check());
        Agent.Ok(await led.On(2, Color.Lime, false));
        await wled.WaitFor(s => s.Contains("\"id\":1") && s.Contains("\"on\":true") && s.Contains("\"col\":[[0,255,0]]"));
        Agent.Ok(await led.Off(2));
        await wled.WaitFor(s => s.Contains("\"seg\":[{\"id\":1,\"on\":false}]"));
    }

    [Fact]
    public async Task Wled_over_http_answers_the_check_and_sets_segments()
    {
        using var wled = new WledHttp();
        await using var agent = await Agent.Load(Agent.Device<WledType>("wled",
            new { ConnectionType = "Http", IpAddress = wled.Address }));
        var led = agent.Get<ILed>("wled");

        Agent.Ok(await led.Check());
        Agent.Ok(await led.On(1, Color.Blue, false));
        await wled.WaitFor(s => s.Contains("\"id\":0") && s.Contains("\"col\":[[0,0,255]]"));
    }

    [Fact]
    public async Task Migra_display_shows_the_lines_at_their_addresses()
    {
        using var display = new MigraDisplay();
        await using var agent = await Agent.Load(Agent.Device<LedDisplayMigraType>("display",
            new { display.IpAddress, IpPort = display.Port, LinesAddresses = "11,12,13,14,15" }));
        var ledDisplay = agent.Get<ILedDisplay>("display");

        Agent.Ok(await ledDisplay.Display(["Gate 3", "Welcome"]));
        await display.WaitFor("11:Gate 3");
        await display.WaitFor("12:Welcome");
        await display.WaitFor("15: ");
        Agent.Ok(await ledDisplay.Check());
    }
}

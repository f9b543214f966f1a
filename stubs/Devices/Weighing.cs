// Stand-in for the 081 Bilanciai DD1010 weighing terminal: ASCII commands over TCP, each ended by CR.
// XZ (status) answers six characters, XB the current weight, MP "OK" and then the registered (stable, alibi) weight.
// As a terminal behind a network converter may, it splits the XB reply over two segments and sends MP's two lines in one.
using System.Net.Sockets;

namespace Devices.Stubs;

public sealed class Dd1010Terminal : TcpStandIn
{
    /// <summary>Weight on the scale, in the terminal's unit (kg).</summary>
    public int Weight { get; set; } = 12;

    public string AlibiNumber { get; set; } = "0000042";

    protected override async Task Received(NetworkStream stream, string data)
    {
        foreach (var command in data.Split('\r', StringSplitOptions.RemoveEmptyEntries))
        {
            Hear(command);
            switch (command)
            {
                case "XZ":
                    await Send(stream, "0000\r\n");
                    break;
                case "XB":
                    await Send(stream, $"{Weight,8}");
                    await Task.Delay(50);
                    await Send(stream, "kg G\r\n");
                    break;
                case "MP":
                    var record = $"$MP{AlibiNumber}{Weight,8}kg";
                    await Send(stream, "OK\r\n" + record + record.Aggregate(0, (x, c) => x ^ c).ToString("X2") + "\r\n");
                    break;
            }
        }
    }

    public override void Input(string line) => Weight = int.Parse(line);
}

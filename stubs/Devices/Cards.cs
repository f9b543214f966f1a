// Stand-ins for the card handling devices of 036 (Fischer MDCL-01 card collector, TLP224 framing) and 061 (Quio 720M
// card dispenser, STX/ETX/XOR frames). Cards are a flag and a position in memory.
using System.Text;

namespace Devices.Stubs;

/// <summary>MDCL-01: packets 60 len data.. xor as hex text + ETX, answered the same way. 24 03 asks for presence
/// (answer 24 04 present / 24 00 none), 92 01 arms, 92 02 01/02 ejects front/rear, 92 03 repositions.</summary>
public sealed class Mdcl01Collector : SerialStandIn
{
    private readonly StringBuilder _buffer = new();
    private volatile bool _cardPresent;

    /// <summary>A card pushed into the slot.</summary>
    public void Insert() => _cardPresent = true;

    protected override void Received(byte[] data)
    {
        foreach (var c in Encoding.ASCII.GetString(data))
        {
            if (c != '\x03')
            {
                _buffer.Append(c);
                continue;
            }

            var packet = Convert.FromHexString(_buffer.ToString());
            _buffer.Clear();
            var command = packet[2..^1];
            byte[] answer;
            switch (command)
            {
                case [0x24, 0x03]:
                    answer = [0x24, (byte)(_cardPresent ? 0x04 : 0x00)];
                    break;
                case [0x92, 0x02, var side]:
                    _cardPresent = false;
                    Hear(side == 0x01 ? "eject front" : "eject rear");
                    answer = [0x00];
                    break;
                case [0x92, 0x03]:
                    Hear("reposition");
                    answer = [0x00];
                    break;
                default:
                    Hear(Convert.ToHexString(command));
                    answer = [0x00];
                    break;
            }

            Line.Write(Packet(answer));
        }
    }

    private static string Packet(byte[] data)
    {
        var packet = new byte[data.Length + 3];
        packet[0] = 0x60;
        packet[1] = (byte)data.Length;
        data.CopyTo(packet, 2);
        packet[^1] = packet[..^1].Aggregate((byte)0, (x, b) => (byte)(x ^ b));
        return Convert.ToHexString(packet).ToLowerInvariant() + "\x03";
    }

    public override void Input(string line) => Insert();
}

/// <summary>Quio 720M: frames STX c c ETX xor ENQ. RF answers ACK STX "SF" + state ETX xor, GV the version;
/// DH (to read position), DC (dispense) and CP (capture to bin) answer ACK and move the card.</summary>
public sealed class Quio720MDispenser : SerialStandIn
{
    private readonly StringBuilder _buffer = new();
    private string _state = "000";

    protected override void Received(byte[] data)
    {
        foreach (var c in Encoding.ASCII.GetString(data))
        {
            if (c != '\x05')
            {
                _buffer.Append(c);
                continue;
            }

            var frame = _buffer.ToString();
            _buffer.Clear();
            var command = frame.Substring(frame.IndexOf('\x02') + 1, 2);
            Hear(command);
            switch (command)
            {
                case "RF":
                    Line.Write(Reply("SF" + _state));
                    break;
                case "GV":
                    Line.Write(Reply("GVQ720M-1.0"));
                    break;
                default:
                    // The card goes to the read position (on roller B), out of the mouth, or into the bin.
                    _state = command == "DH" ? "004" : "000";
                    Line.Write("\x06");
                    break;
            }
        }
    }

    private static string Reply(string payload)
    {
        var data = "\x02" + payload + "\x03";
        return "\x06" + data + (char)data.Aggregate(0, (x, ch) => x ^ ch);
    }
}

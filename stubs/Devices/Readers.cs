// Stand-ins for the reading devices: 013 (GalraNo Sharp IR board), 032 (MaxBotix sonar), 018 (Newland FM30),
// 028 (Honeywell Vuquest 3310), 031 (Interflex IF72) and 120 (Elatec TWN4). They send what the test (or the console)
// gives them in the device's framing, and answer the commands the drivers send.
namespace Devices.Stubs;

/// <summary>Sharp IR board: answers GetHardwareId and SetSensorVersion; <see cref="Reading"/> streams a reading.</summary>
public sealed class SharpIrBoard : SerialStandIn
{
    public const string HardwareId = "f658a346-e4f1-42ef-bc92-e12e9c80f013";
    private readonly LineSplitter _lines;

    public SharpIrBoard() => _lines = new LineSplitter(OnLine, '\r', '\n');

    protected override void Received(byte[] data) => _lines.Add(data);

    private void OnLine(string line)
    {
        Hear(line);
        if (line == "GetHardwareId") Line.Write($"GetHardwareId {HardwareId}\n");
        else if (line.StartsWith("SetSensorVersion")) Line.Write("SetSensorVersion OK\n");
    }

    public void Reading(int value) => Line.Write(value + "\n");

    public override void Input(string line) => Reading(int.Parse(line));
}

/// <summary>MaxBotix sonar: streams "R" + four digits of millimetres + CR.</summary>
public sealed class MaxBotixSonar : SerialStandIn
{
    protected override void Received(byte[] data)
    {
    }

    public void Reading(int millimetres) => Line.Write($"R{millimetres:D4}\r");

    public override void Input(string line) => Reading(int.Parse(line));
}

/// <summary>A scanner that sends each code followed by CR (Newland FM30 in its default set-up).</summary>
public sealed class SerialBarcodeScanner : SerialStandIn
{
    protected override void Received(byte[] data)
    {
    }

    public void Scan(string code) => Line.Write(code + "\r");

    public override void Input(string line) => Scan(line);
}

/// <summary>Vuquest 3310: acknowledges every menu command ("\x16M\r...CMD.") with "CMD\x06."; once armed
/// (TRGMOD3, presentation mode) it sends the next queued read, code + CR ("NR" for a no-read), then waits to be
/// armed again.</summary>
public sealed class VuquestScanner : SerialStandIn
{
    private readonly Queue<string> _reads = new();
    private readonly System.Text.StringBuilder _buffer = new();
    private bool _armed;

    protected override void Received(byte[] data)
    {
        lock (_reads)
        {
            _buffer.Append(System.Text.Encoding.ASCII.GetString(data));
            while (true)
            {
                var text = _buffer.ToString();
                var end = text.IndexOf(".\r", StringComparison.Ordinal);
                if (end < 0) break;
                var command = text[..end].Replace("\x16M\r", string.Empty).Replace("\x16T\r", string.Empty).Replace("\x16U\r", string.Empty);
                _buffer.Remove(0, end + 2);
                Hear(command);
                Line.Write(command == "SCNLED*" ? "SCNLED0-1\x06." : command + "\x06.");
                if (command == "TRGMOD3") _armed = true;
                else if (command == "PAPHHF") _armed = false;
            }

            SendNext();
        }
    }

    public void Scan(string code)
    {
        lock (_reads)
        {
            _reads.Enqueue(code);
            SendNext();
        }
    }

    private void SendNext()
    {
        if (!_armed || _reads.Count == 0) return;
        _armed = false;
        Line.Write(_reads.Dequeue() + "\r");
    }

    public override void Input(string line) => Scan(line);
}

/// <summary>An RFID reader that repeats the frame of the card held on it every 200 ms, as long as it is held.</summary>
public abstract class RfidReaderStandIn : SerialStandIn
{
    private Timer _timer;

    protected abstract string Frame(string uid);

    public void Hold(string uid)
    {
        _timer?.Dispose();
        _timer = new Timer(_ => Line.Write(Frame(uid)), null, 0, 200);
    }

    public void Remove() => _timer?.Dispose();

    protected override void Received(byte[] data)
    {
    }

    public override void Input(string line)
    {
        if (line.Length == 0) Remove();
        else Hold(line);
    }

    public override void Dispose()
    {
        Remove();
        base.Dispose();
    }
}

/// <summary>Interflex IF72: STX, card number, ETX.</summary>
public sealed class InterflexReader : RfidReaderStandIn
{
    protected override string Frame(string uid) => "\x02" + uid + "\x03";
}

/// <summary>Elatec TWN4 in its default keyboard-less set-up: the hex UID and CR.</summary>
public sealed class ElatecReader : RfidReaderStandIn
{
    protected override string Frame(string uid) => uid + "\r";
}

// Starts one device stand-in by hand: dotnet run --project stubs/Devices -- <device>
// It prints the PortName (serial) or the address (TCP/HTTP) to put into the driver's options in devices.xml,
// prints what the driver sends, and passes each line typed on the console to the stand-in (a code to scan,
// a card UID to hold on a reader, a distance reading, "insert" for a card...).
using Devices.Stubs;

var devices = new Dictionary<string, Func<StandIn>>(StringComparer.OrdinalIgnoreCase)
{
    ["onn"] = () => new OnnTowerLight(), ["arduino-led"] = () => new ArduinoLedBoard(),
    ["wled-serial"] = () => new WledSerial(), ["wled-http"] = () => new WledHttp(), ["migra"] = () => new MigraDisplay(),
    ["eaa06"] = () => new Eaa06LockController(), ["arduino-io"] = () => new ArduinoIoBoard(), ["numato"] = () => new NumatoRelay(),
    ["shelly"] = () => new ShellyRelay(), ["tattile-io"] = () => new TattileIo(), ["sharp-ir"] = () => new SharpIrBoard(),
    ["maxbotix"] = () => new MaxBotixSonar(), ["newland"] = () => new SerialBarcodeScanner(), ["vuquest"] = () => new VuquestScanner(),
    ["interflex"] = () => new InterflexReader(), ["elatec"] = () => new ElatecReader(), ["mdcl01"] = () => new Mdcl01Collector(),
    ["quio720m"] = () => new Quio720MDispenser(), ["dd1010"] = () => new Dd1010Terminal(),
};

if (args.Length != 1 || !devices.TryGetValue(args[0], out var create))
{
    Console.WriteLine("usage: Devices.Stubs <" + string.Join("|", devices.Keys) + ">");
    return 1;
}

using var device = create();
Console.WriteLine(device switch
{
    SerialStandIn serial => $"PortName=\"{serial.PortName}\"",
    TcpStandIn tcp => $"IpAddress=\"{tcp.IpAddress}\" IpPort=\"{tcp.Port}\"",
    HttpStandIn http => $"IpAddress=\"{http.Address}\"",
    _ => string.Empty,
});
if (device is TattileIo) Console.WriteLine($"credentials: url http://<address>/ user {TattileIo.User} password {TattileIo.Password}");
Console.WriteLine("Type a line to send it to the device; end with Ctrl+D.");
while (Console.ReadLine() is { } line)
{
    device.Input(line);
}

return 0;

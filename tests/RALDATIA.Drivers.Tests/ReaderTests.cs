using Devices.Stubs;
using RALDATIA.BarcodeScanners.NewlandFM30;
using RALDATIA.BarcodeScanners.Vuquest3310;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using RALDATIA.ProximitySensors.MaxBotix;
using RALDATIA.ProximitySensors.SharpIR;
using RALDATIA.RfidReaders.Elatec;
using RALDATIA.RfidReaders.InterflexIf72;
using Xunit;

namespace RALDATIA.Drivers.Tests;

public class ReaderTests
{
    [Fact]
    public async Task Sharp_ir_reports_presence_from_the_streamed_readings()
    {
        using var board = new SharpIrBoard();
        await using var agent = await Agent.Load(Agent.Device<SharpIRType>("proximity", new { board.PortName }));
        var sensor = agent.Get<IProximitySensor>("proximity");

        var present = Agent.Changed(sensor, nameof(IProximitySensor.IsObjectNearbyPresentLastState));
        board.Reading(120);
        await present;
        Assert.True((await sensor.GetObjectNearbyPresent()).Data);
        Assert.Equal(1.2, sensor.LastDistance);

        var gone = Agent.Changed(sensor, nameof(IProximitySensor.IsObjectNearbyPresentLastState));
        board.Reading(300);
        await gone;
        Assert.False((await sensor.GetObjectNearbyPresent()).Data);
    }

    [Fact]
    public async Task MaxBotix_reports_presence_within_the_check_distance()
    {
        using var sonar = new MaxBotixSonar();
        await using var agent = await Agent.Load(Agent.Device<MaxBotixType>("proximity", new { sonar.PortName, CheckDistance = 2000 }));
        var sensor = agent.Get<IProximitySensor>("proximity");

        var present = Agent.Changed(sensor, nameof(IProximitySensor.IsObjectNearbyPresentLastState));
        sonar.Reading(1500);
        await present;
        Assert.True((await sensor.GetObjectNearbyPresent()).Data);
        Assert.Equal(1.5, sensor.LastDistance);

        var gone = Agent.Changed(sensor, nameof(IProximitySensor.IsObjectNearbyPresentLastState));
        sonar.Reading(2500);
        await gone;
        Assert.False((await sensor.GetObjectNearbyPresent()).Data);
    }

    [Fact]
    public async Task Newland_reports_a_scanned_code()
    {
        using var scanner = new SerialBarcodeScanner();
        await using var agent = await Agent.Load(Agent.Device<NewlandFM30Type>("scanner", new { scanner.PortName, StartEnabled = true }));
        agent.Get<IBarcodeScanner>("scanner");

        var published = agent.Published<BarcodeScannedMessage>();
        scanner.Scan("4006381333931");
        Assert.Equal("4006381333931", (await published).Code);
    }

    [Fact]
    public async Task Vuquest_is_configured_armed_and_drops_no_reads_and_repeats()
    {
        using var scanner = new VuquestScanner();
        await using var agent = await Agent.Load(Agent.Device<Vuquest3310Type>("scanner",
            new { scanner.PortName, StartEnabled = true, ReenableDelayMsec = 50, RereadTimeoutMsec = 10000 }));
        var barcodeScanner = agent.Get<IBarcodeScanner>("scanner");
        await scanner.WaitFor("TRGSTO1000");
        await scanner.WaitFor("PAPHHF");

        var codes = new List<string>();
        var last = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        barcodeScanner.ScanComplete += (_, result) =>
        {
            codes.Add(result.Barcode);
            if (result.Barcode == "456") last.TrySetResult();
        };
        foreach (var code in new[] { "123", "123", "NR", "456" }) scanner.Scan(code);
        await last.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal(["123", "456"], codes);
    }

    [Fact]
    public async Task Interflex_reads_a_card()
    {
        using var reader = new InterflexReader();
        await using var agent = await Agent.Load(Agent.Device<InterflexIf72Type>("rfid", new { reader.PortName }));
        var rfid = agent.Get<IRfidReader>("rfid");

        reader.Hold("0012345678");
        Assert.Equal("0012345678", (await rfid.Read(5000)).Data);
        reader.Remove();
    }

    [Fact]
    public async Task Elatec_reads_a_card()
    {
        using var reader = new ElatecReader();
        await using var agent = await Agent.Load(Agent.Device<ElatecType>("rfid", new { reader.PortName }));
        var rfid = agent.Get<IRfidReader>("rfid");

        reader.Hold("04A1B2C3D4");
        Assert.Equal("04A1B2C3D4", (await rfid.Read(5000)).Data);
        reader.Remove();
    }
}

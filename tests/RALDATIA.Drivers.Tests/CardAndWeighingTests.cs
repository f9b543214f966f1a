using Devices.Stubs;
using RALDATIA.BarcodeScanners.MFR;
using RALDATIA.CardCollector.MDCL01;
using RALDATIA.CardDispenser.Quio720M;
using RALDATIA.Devices.Common.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.LicensePlateRecognition.Tattile;
using RALDATIA.Messages;
using RALDATIA.RfidReaders.Elatec;
using RALDATIA.WeighingTerminals.DD1010;
using System.Text.Json;
using Xunit;

namespace RALDATIA.Drivers.Tests;

public class CardAndWeighingTests
{
    [Fact]
    public async Task Mdcl01_takes_a_card_reads_it_through_its_reader_and_ejects_it()
    {
        using var collector = new Mdcl01Collector();
        using var reader = new ElatecReader();
        await using var agent = await Agent.Load(
            Agent.Device<ElatecType>("reader", new { reader.PortName }),
            Agent.Device<Mdcl01Type>("collector", new
            {
                collector.PortName, ReaderName = "reader", StartEnabled = true, CheckCardPresentIntervalMs = 50, AfterOperationDelay = 0
            }));
        var cardCollector = agent.Get<ICardCollector>("collector");
        var inserted = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        cardCollector.CardInserted += (_, number) => inserted.TrySetResult(number);

        collector.Insert();
        // The card reaches the reader's field once the collector repositions it.
        await collector.WaitFor("reposition");
        reader.Hold("04A1B2C3D4");
        Assert.Equal("04A1B2C3D4", await inserted.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        reader.Remove();

        Agent.Ok(await cardCollector.TakeCardIn());
        await collector.WaitFor("eject rear");
        Agent.Ok(await cardCollector.TakeCardOut());
        await collector.WaitFor("eject front");
    }

    [Fact]
    public async Task Quio720M_moves_a_card_to_read_dispenses_it_and_captures_to_bin()
    {
        using var dispenser = new Quio720MDispenser();
        await using var agent = await Agent.Load(Agent.Device<Quio720MType>("dispenser", new { dispenser.PortName }));
        var cardDispenser = agent.Get<ICardDispenser>("dispenser");

        Agent.Ok(await cardDispenser.CardGiveOut(false, null));
        await dispenser.WaitFor("RF");
        await dispenser.WaitFor("DH");
        Assert.Equal(CardDispenserStatus.Ok, cardDispenser.LastStatus);

        Agent.Ok(await cardDispenser.TakeCardOut());
        await dispenser.WaitFor("DC");
        Agent.Ok(await cardDispenser.TakeCardIn());
        await dispenser.WaitFor("CP");
    }

    [Fact]
    public async Task Dd1010_gives_weight_stable_weight_and_status()
    {
        using var terminal = new Dd1010Terminal { Weight = 12 };
        await using var agent = await Agent.Load(Agent.Device<WeighingTerminalDd1010Type>("scale",
            new { terminal.IpAddress, IpPort = terminal.Port }));
        var scale = agent.Get<IWeighingTerminal>("scale");

        Agent.Ok(await scale.Check());
        Assert.Equal(12000, (await scale.GetWeight()).Data);
        var stable = await scale.GetStableWeight();
        Assert.True(stable.IsSuccessful, stable.Message);
        Assert.Equal(12000, stable.Data.Weight);
        Assert.Equal("0000042", stable.Data.AlibiNumber);
    }

    [Fact]
    public async Task Mfr_raises_the_posted_code_and_answers_with_the_processing_result()
    {
        await using var agent = await Agent.Load(Agent.Device<MfrType>("mfr", new { IpAddress = "127.0.0.1" }));
        var mfr = agent.Get<IBarcodeScanner>("mfr");
        // Whoever processes codes (a business plug-in) answers the request.
        agent.Hub.Subscribe<CodeScannedProcessRequest>(this, request => agent.Hub.Publish(
            new CodeScannedProcessResponse<CodeScannedProcessResponseData>(new CodeScannedProcessResponseData("Welcome " + request.Code))));
        var published = agent.Published<BarcodeScannedMessage>();

        // As the external API's CommandsProcessor calls it for POST api/ExternalCodeScanner/code-scanned.
        var result = await mfr.ProcessCommand<CommandCodeScannedDto, CommandCodeScannedResultDto>(
            CommandCodeScannedDto.CommandName, new CommandCodeScannedDto { Code = "TICKET-7" });

        Assert.Equal("Welcome TICKET-7", result.Title);
        Assert.Equal("TICKET-7", (await published).Code);
    }

    [Fact]
    public async Task Tattile_lpr_raises_the_posted_plate()
    {
        await using var agent = await Agent.Load(Agent.Device<TattileType>("lpr", new { ScannedLicensePlateTimeout = 30 }));
        var lpr = agent.Get<ILicensePlateRecognition>("lpr");
        Assert.Equal(1, agent.Listener.Requests);
        var published = agent.Published<LicensePlateRecognizedMessage>();

        // As the external API's CommandsProcessor calls it for POST .../license-plate-recognized.
        await lpr.ProcessCommand<string, object>(CommandLicensePlateRecognizedDto.CommandName,
            JsonSerializer.Serialize(new CommandLicensePlateRecognizedDto { LicensePlate = "B-AB 123" }));

        Assert.Equal("B-AB 123", lpr.LastLicensePlate);
        Assert.Equal("B-AB 123", (await published).LicensePlate);
    }
}

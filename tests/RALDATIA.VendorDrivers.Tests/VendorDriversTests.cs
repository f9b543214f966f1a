using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using Xunit;

namespace RALDATIA.VendorDrivers.Tests;

/// <summary>
/// Each driver on a vendor SDK as the agent runs it: devices.xml beside the program, DeviceManager loads
/// it, DeviceFactory finds the driver by MEF in RALDATIA*.dll of the output folder, and the test
/// calls the device through the interface the agent's controllers call. The vendor SDKs are the
/// stand-ins in stubs/. One class, so the tests never share devices.xml at once.
/// </summary>
public class VendorDriversTests : IAsyncLifetime
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);
    private readonly Hub _hub = new();
    private DeviceManager _manager;

    private async Task<T> Load<T>(string type, string options, string moreDevices = "") where T : class
    {
        File.WriteAllText(DeviceManager.GetDevicesFilePath(), $"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="device" Type="{type}">
                {options}
              </Device>
              {moreDevices}
            </Configuration>
            """);
        var services = new ServiceCollection()
            .AddSingleton<ISubscriber>(new Subscriber(_hub))
            .AddSingleton<IPublisher>(new Publisher(_hub))
            .AddSingleton<IDeviceManager>(_ => _manager)
            .BuildServiceProvider();
        var settingsFile = Path.Combine(Path.GetTempPath(), $"vendor-drivers-tests-{Guid.NewGuid()}.json");
        File.WriteAllText(settingsFile, "{}");
        _manager = new DeviceManager(new DeviceFactory(new NetCoreClassFactory(services)), new AppSettingsProvider(settingsFile), new Publisher(_hub));
        await _manager.LoadDevices();
        var device = _manager.Devices!.Single(d => d.InstanceName == "device");
        Assert.True(device.State == DeviceState.Initialized, $"{device.State}: {device.StateMessage}");
        return Assert.IsAssignableFrom<T>(device);
    }

    private const string CardReader = """
        <Device Id="00000000-0000-0000-0000-0000000000A1" InstanceName="reader" Type="RALDATIA.RfidReader.Emulator.RfidReaderEmulator,RALDATIA.RfidReader.Emulator">
          <Options Value="04A1B2C3" ReadDelayMs="100" />
        </Device>
        """;

    [Fact]
    public async Task EvolisDispenser_GivesOutACardFromTheFeeder()
    {
        Evolis.StandIn.Reset();
        var dispenser = await Load<ICardDispenser>("RALDATIA.CardDispenser.EvolisCardDispenser.EvolisCardDispenser,RALDATIA.CardDispenser.EvolisCardDispenser",
            """<Options ReaderName="reader" WaitToTakeOutPollIntervalMs="50" />""", CardReader);

        // The user takes the card as soon as it reaches the exit; the dispenser waits for that.
        var presented = new TaskCompletionSource();
        void UserTakesCard(Evolis.StandIn.CardPlace place)
        {
            if (place == Evolis.StandIn.CardPlace.Bezel && Evolis.StandIn.TakeCard()) presented.TrySetResult();
        }
        Evolis.StandIn.CardMoved += UserTakesCard;
        try
        {
            var result = await dispenser.CardGiveOut(true, null);

            Assert.True(result.IsSuccessful, result.Message);
            Assert.True(presented.Task.IsCompleted);
            Assert.Equal((99, 0), (Evolis.StandIn.FeederCards, Evolis.StandIn.RejectedCards));
        }
        finally
        {
            Evolis.StandIn.CardMoved -= UserTakesCard;
        }
    }

    /// <summary>
    /// A printed card: the image (a blank BMP of the card face size) is printed on the card at the
    /// reader, then the card goes out. GDI+ is missing here, so on Linux the give-out ends where the
    /// driver decodes the image.
    /// </summary>
    [Fact]
    public async Task EvolisDispenser_GivesOutAPrintedCard()
    {
        Evolis.StandIn.Reset();
        var dispenser = await Load<ICardDispenser>("RALDATIA.CardDispenser.EvolisCardDispenser.EvolisCardDispenser,RALDATIA.CardDispenser.EvolisCardDispenser",
            """<Options ReaderName="reader" WaitToTakeOutPollIntervalMs="50" />""", CardReader);
        var bmp = new MemoryStream();
        using (var w = new BinaryWriter(bmp))
        {
            w.Write("BM"u8); w.Write(54 + 3048 * 648); w.Write(0); w.Write(54);
            w.Write(40); w.Write(1016); w.Write(648); w.Write((short)1); w.Write((short)24); w.Write(new byte[24 + 3048 * 648]);
        }
        Action<Evolis.StandIn.CardPlace> userTakesCard = place => { if (place == Evolis.StandIn.CardPlace.Bezel) Evolis.StandIn.TakeCard(); };
        Evolis.StandIn.CardMoved += userTakesCard;
        try
        {
            var giveOut = dispenser.CardGiveOut(true, bmp.ToArray());

            if (!OperatingSystem.IsWindows())
            {
                var gdiMissing = await Assert.ThrowsAsync<TypeInitializationException>(() => giveOut);
                Assert.Contains("EvolisCardDispenser.PrintImage", gdiMissing.StackTrace);
                return;
            }
            var result = await giveOut;
            Assert.True(result.IsSuccessful, result.Message);
            Assert.Equal((1, 99, Evolis.StandIn.CardPlace.None), (Evolis.StandIn.PrintedCards, Evolis.StandIn.FeederCards, Evolis.StandIn.Card));
        }
        finally
        {
            Evolis.StandIn.CardMoved -= userTakesCard;
        }
    }

    [Fact]
    public async Task EvolisCollector_ReadsTheInsertedCard_KeepsOne_GivesTheNextBack()
    {
        Evolis.StandIn.Reset();
        var collector = await Load<ICardCollector>("RALDATIA.CardCollector.EvolisCardCollector.EvolisCardCollector,RALDATIA.CardCollector.EvolisCardCollector",
            """<Options ReaderName="reader" CheckCardPresentIntervalMs="50" RepositionCardIntervalMs="50" />""", CardReader);
        var inserted = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        collector.CardInserted += (_, number) => inserted.TrySetResult(number);
        Assert.True((await collector.Enable()).IsSuccessful);

        Evolis.StandIn.InsertCard();
        Assert.Equal("04A1B2C3", await inserted.Task.WaitAsync(Wait));
        Assert.True((await collector.TakeCardIn()).IsSuccessful);
        Assert.Equal((Evolis.StandIn.CardPlace.None, 1), (Evolis.StandIn.Card, Evolis.StandIn.RejectedCards));

        inserted = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        Evolis.StandIn.InsertCard();
        Assert.Equal("04A1B2C3", await inserted.Task.WaitAsync(Wait));
        Assert.True((await collector.TakeCardOut()).IsSuccessful);
        Assert.Equal((Evolis.StandIn.CardPlace.Bezel, 1), (Evolis.StandIn.Card, Evolis.StandIn.RejectedCards));
    }

    [Fact]
    public async Task Zvt_RegistersThenPaysReversesRefundsClosesTheDayAndAborts()
    {
        var terminal = await Load<IPaymentTerminal>("RALDATIA.PaymentTerminal.ZVT.Zvt,RALDATIA.PaymentTerminal.ZVT",
            """<Options TransportType="Network" IpAddress="127.0.0.1" IpPort="20007" />""");

        var paid = await terminal.Pay(12.34m, null, CancellationToken.None);
        Assert.True(paid.IsSuccessful, paid.Message);
        Assert.Equal(12.34m, paid.Data.Amount);
        Assert.NotEmpty(paid.Data.PrintDocuments!);

        var receipt = (int)paid.Data.ReceiptNr!.Value;
        Assert.True((await terminal.Reversal(receipt, receipt, CancellationToken.None)).IsSuccessful);
        var again = await terminal.Reversal(receipt, receipt, CancellationToken.None);
        Assert.False(again.IsSuccessful);
        Assert.Equal("Operation error: receipt-no. not found", again.Message);

        Assert.True((await terminal.Refund(5m, null, CancellationToken.None)).IsSuccessful);
        var endOfDay = await terminal.EndOfDay(null, CancellationToken.None);
        Assert.True(endOfDay.IsSuccessful, endOfDay.Message);
        Assert.NotEmpty(endOfDay.Data.PrintDocuments!);
        Assert.True((await terminal.Abort()).IsSuccessful);
    }

    [Fact]
    public async Task Pcsc_ReportsTheUidOfTheCardLaidOnTheReader()
    {
        var reader = await Load<IRfidReader>("RALDATIA.RfidReaders.PCSC.PCSC,RALDATIA.RfidReaders.PCSC",
            """<Options ReaderName="ACR122" StartEnabled="true" TryReadIntervalMs="10" />""");
        var read = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        reader.ReadComplete += (_, result) => read.TrySetResult(result.Code);

        PCSC.StandIn.PresentCard([0x04, 0xA1, 0xB2, 0xC3, 0x5D, 0x61, 0x80]);

        Assert.Equal("04A1B2C35D6180", await read.Task.WaitAsync(Wait));
        PCSC.StandIn.RemoveCard();
    }

    [Fact]
    public async Task Zebra_ReportsTheScannedCode()
    {
        var scanner = await Load<IBarcodeScanner>("RALDATIA.BarcodeScanners.ZebraNative.ZebraNative,RALDATIA.BarcodeScanners.ZebraNative",
            """<Options StartEnabled="true" />""");
        var scanned = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        scanner.ScanComplete += (_, result) => scanned.TrySetResult(result.Barcode);

        CoreScanner.StandIn.Scan("Grüße-4711");

        Assert.Equal("Grüße-4711", await scanned.Task.WaitAsync(Wait));
    }

    [Fact]
    public async Task Custom_ReadsPaperStatusThroughTheWrapper()
    {
        Custom.CuCustomWndAPI.StandIn.Status = 0;
        var printer = await Load<IPrinter>("RALDATIA.Printers.Custom.Generic.Custom,RALDATIA.Printers.Custom.Generic", "<Options />");
        Assert.Equal(PaperStatus.Ok, await printer.GetPaperStatus());

        Custom.CuCustomWndAPI.StandIn.Status = Custom.CuCustomWndAPI.PrinterStatus.NearEndPaper;
        Assert.Equal(PaperStatus.NearEnd, await printer.GetPaperStatus());
        Custom.CuCustomWndAPI.StandIn.Status = Custom.CuCustomWndAPI.PrinterStatus.NoPaper | Custom.CuCustomWndAPI.PrinterStatus.PaperJam;
        Assert.Equal(PaperStatus.Jammed, await printer.GetPaperStatus());
        Custom.CuCustomWndAPI.StandIn.Status = 0;
    }

    [Fact]
    public async Task Npi_ReadsPaperStatusThroughTheLibrary()
    {
        NPrinterCLib.StandIn.Status = 0;
        var printer = await Load<IPrinter>("RALDATIA.Printers.NPI.NPI,RALDATIA.Printers.NPI", "<Options />");
        Assert.Equal(PaperStatus.Ok, await printer.GetPaperStatus());

        NPrinterCLib.StandIn.Status = 0x01;
        Assert.Equal(PaperStatus.Empty, await printer.GetPaperStatus());
        NPrinterCLib.StandIn.Status = 0;
    }

    [DllImport("CeSMLm.dll")]
    private static extern void CeSMLm_StandIn_SetStatus(uint status);

    [Fact]
    public async Task Vkp80iii_ReadsPaperStatusThroughCeSMLm()
    {
        CeSMLm_StandIn_SetStatus(0);
        var printer = await Load<IPrinter>("RALDATIA.Printers.VKP80III.VKP80III,RALDATIA.Printers.VKP80III", "<Options />");
        Assert.Equal(PaperStatus.Ok, await printer.GetPaperStatus());

        CeSMLm_StandIn_SetStatus(0x04);
        Assert.Equal(PaperStatus.NearEnd, await printer.GetPaperStatus());
        CeSMLm_StandIn_SetStatus(0x400001);
        Assert.Equal(PaperStatus.Jammed, await printer.GetPaperStatus());
        CeSMLm_StandIn_SetStatus(0x201);
        Assert.Equal(PaperStatus.CoverOpen, await printer.GetPaperStatus());
        CeSMLm_StandIn_SetStatus(0);
    }

    [Fact]
    public async Task Camera_PicksTheNamedCameraAndCaptures()
    {
        var camera = await Load<ICamera>("RALDATIA.Cameras.Generic.GenericCamera,RALDATIA.Cameras.Generic", """<Options Name="UVC" />""");

        Assert.Equal(AForge.Video.DirectShow.StandIn.CameraName, camera.Name);
        Assert.True(camera.StartCapture().IsSuccessful);
        Assert.True(camera.StopCapture().IsSuccessful);
    }

    [Fact]
    public async Task Speaker_SetsAndReadsTheVolume()
    {
        var speaker = await Load<ISpeaker>("RALDATIA.Speakers.Generic.GenericSpeaker,RALDATIA.Speakers.Generic", "");

        Assert.True(speaker.SetVolume(35).IsSuccessful);
        Assert.Equal(35, speaker.GetVolume().Data);
    }

    [Fact]
    public async Task Phone_ReportsCallsSentBackThroughProcessCommand()
    {
        var phone = await Load<IPhone>("RALDATIA.Phones.WebRTC.WebRtc,RALDATIA.Phones.WebRTC", "<Options />");
        var events = new List<string>();
        phone.CallStarted += _ => events.Add("started");
        phone.CallAnswered += _ => events.Add("answered");
        phone.CallEnded += _ => events.Add("ended");

        phone.ProcessCommand("CallStarted 100", null);
        phone.ProcessCommand("CallAnswered 100", null);
        phone.ProcessCommand("CallEnded 100", null);

        Assert.Equal(["started", "answered", "ended"], events);
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        if (_manager != null) await _manager.UnloadDevices();
    }
}

using System.ComponentModel;
using RALDATIA.CardCollector.Emulator;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using RALDATIA.DocumentScanner.Emulator;
using RALDATIA.InputOutput.Emulator;
using RALDATIA.Messages;
using RALDATIA.PageScanner.Emulator;
using Xunit;

namespace RALDATIA.Emulators.Tests;

/// <summary>
/// Each emulator from devices.xml, called through the device
/// interface the agent's controllers use.
/// </summary>
[Collection(nameof(AgentDevices))]
public class EmulatorTests(AgentDevices devices)
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private readonly IDeviceManager _manager = devices.DeviceManager;

    [Fact]
    public async Task LockEmulator_LocksUnlocksRelocksAndOpensOnDtmfPin()
    {
        var lck = _manager.GetLock("lock");

        Assert.True((await lck.Lock(1)).IsSuccessful);
        Assert.True(lck.IsLockedWriteLastState(1));
        Assert.True(lck.IsDoorClosedReadLastState(1));
        Assert.True((await lck.UnLock(1)).IsSuccessful);
        Assert.False(lck.IsLockedWriteLastState(1));
        Assert.False(lck.IsDoorClosedReadLastState(1));

        var relocked = DoorState(lck, 2, closed: true);
        Assert.True((await lck.UnLock(2, 50)).IsSuccessful);
        await relocked.WaitAsync(Timeout);
        Assert.True(lck.IsLockedWriteLastState(2));

        // UnlockPin="7" opens port 3 when the phone reports DTMF 7.
        await lck.Lock(3);
        var opened = DoorState(lck, 3, closed: false);
        devices.Hub.Publish(new DtmfReceived(7));
        await opened.WaitAsync(Timeout);
    }

    [Fact]
    public async Task WeighingTerminalEmulator_ReportsWeightAndStableWeight()
    {
        var scale = _manager.GetWeighingTerminal("scale");

        var weight = await scale.GetWeight();
        var stable = await scale.GetStableWeight();

        Assert.Equal(12_000, weight.Data);
        Assert.Equal(12_000, stable.Data.Weight);
        Assert.False(string.IsNullOrEmpty(stable.Data.AlibiNumber));
        Assert.Equal(12.0, scale.LastWeightKg);
    }

    [Fact]
    public async Task RfidReaderEmulator_ReadsTheCodeSetForIt()
    {
        var reader = _manager.GetRfidReader("rfid");

        ((IRfidReaderEmulator)reader).SetCode("04A1B2C3");
        var read = await reader.Read(5000);

        Assert.True(read.IsSuccessful);
        Assert.Equal("04A1B2C3", read.Data);
    }

    [Fact]
    public async Task RfidReaderEmulator_ACancelledReadLeavesTheReaderDisabled()
    {
        var reader = _manager.GetRfidReader("rfid");
        Assert.False(reader.IsEnabled);

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => reader.Read(5000, new CancellationToken(true)));

        Assert.False(reader.IsEnabled);
    }

    [Fact]
    public async Task PaymentTerminalEmulator_PaysReversesRefundsClosesDayAndAborts()
    {
        var terminal = _manager.GetPaymentTerminal("payment");
        var none = CancellationToken.None;

        var paid = await terminal.Pay(12.50m, null, none);
        Assert.True(paid.IsSuccessful);
        Assert.Equal(12.50m, paid.Data.Amount);
        Assert.NotEmpty(paid.Data.PrintDocuments);

        // Its special amounts: 51 and 1 fail, 3 waits OperationDelaySec and can be aborted.
        Assert.Equal("Operation error: 51", (await terminal.Pay(51, null, none)).Message);
        Assert.False((await terminal.Refund(1, null, none)).IsSuccessful);
        using var abort = new CancellationTokenSource(50);
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => terminal.Pay(3, null, abort.Token));

        Assert.Equal(5.55m, (await terminal.Reversal(7, null, none)).Data.Amount);
        Assert.Equal(2m, (await terminal.Refund(2, null, none)).Data.Amount);
        Assert.NotEmpty((await terminal.EndOfDay(null, none)).Data.PrintDocuments);
        Assert.True((await terminal.Abort()).Data.IsSuccessful);
    }

    [Fact]
    public async Task CardCollectorEmulator_InsertedCardIsReadAndTakenIn()
    {
        var collector = _manager.GetCardCollector("collector");
        var inserted = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        collector.CardInserted += (_, number) => inserted.TrySetResult(number);

        ((CardCollectorEmulator)collector).InsertCard.Execute(null);

        Assert.Equal("4711", await inserted.Task.WaitAsync(Timeout));
        Assert.True(collector.CardPresent);
        var gone = PropertyBecomes(collector, nameof(ICardCollector.CardPresent), () => !collector.CardPresent);
        Assert.True((await collector.TakeCardIn()).IsSuccessful);
        await gone.WaitAsync(Timeout);
    }

    [Fact]
    public async Task PageScannerEmulator_LedEjectRetractAndScanWaitsForPaper()
    {
        var scanner = _manager.GetPageScanner("pages");

        Assert.True((await scanner.SetLed(PageScannerLedColor.Green, PageScannerLedMode.Flashing, PageScannerLedArea.Front)).IsSuccessful);
        Assert.Equal(PageScannerLedColor.Green, scanner.Led.Color);

        // No paper: the scan gives up after its timeout.
        await Assert.ThrowsAsync<DeviceOperationException>(() => scanner.Scan(new PageScanRequest { TimeoutMs = 50 }));

        ((PageScannerEmulator)scanner).InsertPaper.Execute(null);
        Assert.True(scanner.PaperPresent);
        Assert.True((await scanner.Eject()).IsSuccessful);
        Assert.True(scanner.PaperPresent);
        Assert.True((await scanner.Retract()).IsSuccessful);
        Assert.False(scanner.PaperPresent);

        ((PageScannerEmulator)scanner).InsertPaper.Execute(null);
        await UpToSystemDrawing(() => scanner.Scan(new PageScanRequest { TimeoutMs = 1000 }), Assert.NotNull);
    }

    [Fact]
    public async Task LedInputOutputMonitorAndLedDisplayEmulators_SetAndGet()
    {
        var led = _manager.GetLed("led");
        // The agent's LedController passes a colour string, parsed by WPF's ColorConverter (not
        // here); the RGB overload leads to the same On(number, Color, blink).
        Assert.True((await led.On(2, 255, 0, 0, false)).IsSuccessful);
        Assert.True(led.IsOnLastState(2));
        Assert.Equal(255, led.LastColor(2).R);
        Assert.True((await led.Off(2)).IsSuccessful);
        Assert.False(led.IsOnLastState(2));

        var io = _manager.GetInputOutput("io");
        Assert.True((await io.Output(0, true)).IsSuccessful);
        Assert.True(((IInputOutputEmulator)io).LastOutputChannel0);
        ((InputOutputEmulator)io).InputChannel0 = true;
        Assert.True((await io.GetInput(0)).Data);

        var monitor = _manager.GetMonitor("monitor");
        Assert.True(monitor.SetBrightness(40).IsSuccessful);
        Assert.Equal(40, monitor.GetBrightness().Data);
        Assert.True(monitor.PowerOff().IsSuccessful);
        Assert.False(monitor.IsPowerOn);
        Assert.True(monitor.PowerOn().IsSuccessful);
        Assert.True(monitor.IsPowerOn);

        var display = _manager.GetLedDisplay("display");
        Assert.True((await display.Display(["Welcome", "Gate 2"])).IsSuccessful);
        Assert.Equal(["Welcome", "Gate 2"], display.Lines);
    }

    [Fact]
    public async Task PrinterCardDispenserAndDocumentScannerEmulators()
    {
        var printer = _manager.GetPrinter("printer");
        Assert.Equal(PaperStatus.Normal, await printer.GetPaperStatus());
        Assert.Equal(576, printer.GetPaperWidth());
        Assert.Equal(800, printer.GetPaperHeight());
        var image = new MemoryStream();
        typeof(DocumentScannerEmulator).Assembly.GetManifestResourceStream("RALDATIA.DocumentScanner.Emulator.pass-sample.jpg")!.CopyTo(image);
        await UpToSystemDrawing(() => printer.PrintImage(image.ToArray()), r => Assert.True(r.IsSuccessful));

        var dispenser = await _manager.GetAvailableCardDispenser(CardDispenserAction.DropCard);
        Assert.Equal("dispenser", dispenser.InstanceName);
        var card = await dispenser.CardGiveOut(false, null);
        Assert.True(card.IsSuccessful);
        Assert.Equal("0815", card.Data);
        Assert.True((await dispenser.Check()).IsSuccessful);
        Assert.Equal(CardDispenserStatus.OK, dispenser.LastStatus);

        var documents = _manager.GetDocumentScanner("documents");
        var emulator = (DocumentScannerEmulator)documents;
        emulator.DocumentIndex = 1;
        var outOfRange = await Assert.ThrowsAsync<DeviceOperationException>(() => documents.Scan());
        Assert.Contains("'2' greater than documents count '1'", outOfRange.DeviceOperationResult.Message);
        emulator.DocumentIndex = 0;
        await UpToSystemDrawing(() => documents.Scan(), d => Assert.Equal(DocumentType.Passport, d.DocumentType));
    }

    /// <summary>
    /// Image steps run on System.Drawing, which works on Windows only: elsewhere the call must get
    /// as far as that step (a device failure before it would come back as a result instead).
    /// </summary>
    private static async Task UpToSystemDrawing<T>(Func<Task<T>> call, Action<T> check)
    {
        if (OperatingSystem.IsWindows())
        {
            check(await call());
        }
        else
        {
            var error = await Assert.ThrowsAnyAsync<Exception>(call);
            Assert.IsType<DllNotFoundException>(error.GetBaseException());
        }
    }

    private static Task DoorState(ILock lck, int port, bool closed)
    {
        var changed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        lck.DoorReadStateChanged += (_, p, isClosed) =>
        {
            if (p == port && isClosed == closed)
            {
                changed.TrySetResult();
            }
        };
        return changed.Task;
    }

    private static Task PropertyBecomes(IDevice device, string name, Func<bool> condition)
    {
        var changed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        ((INotifyPropertyChanged)device).PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == name && condition())
            {
                changed.TrySetResult();
            }
        };
        return changed.Task;
    }
}

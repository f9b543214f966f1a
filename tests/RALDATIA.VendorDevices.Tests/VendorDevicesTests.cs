using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Models;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Xunit;

namespace RALDATIA.VendorDevices.Tests;

/// <summary>
/// Each vendor driver as the agent runs it: devices.xml beside the program, DeviceManager loads it,
/// DeviceFactory finds the driver by MEF in RALDATIA*.dll of the output folder, and the test calls
/// the device through the interface the agent's controllers call. The SDKs are the stand-ins in
/// stubs/. One class, so the tests never share devices.xml at once.
/// </summary>
public class VendorDevicesTests : IAsyncLifetime
{
    private readonly Hub _hub = new();
    private DeviceManager _manager;

    private async Task<T> LoadDevice<T>(string type, string options) where T : class
    {
        File.WriteAllText(DeviceManager.GetDevicesFilePath(), $"""
            <Configuration>
              <Device Id="{Guid.NewGuid()}" InstanceName="device" Type="{type}">
                {options}
              </Device>
            </Configuration>
            """);
        var services = new ServiceCollection()
            .AddSingleton<ISubscriber>(new Subscriber(_hub))
            .AddSingleton<IPublisher>(new Publisher(_hub))
            .BuildServiceProvider();
        var settingsFile = Path.Combine(Path.GetTempPath(), $"vendor-devices-tests-{Guid.NewGuid()}.json");
        File.WriteAllText(settingsFile, "{}");
        _manager = new DeviceManager(new DeviceFactory(new NetCoreClassFactory(services)), new AppSettingsProvider(settingsFile), new Publisher(_hub));
        await _manager.LoadDevices();
        var device = Assert.Single(_manager.Devices!);
        Assert.True(device.State == DeviceState.Initialized, $"{device.State}: {device.StateMessage}");
        return Assert.IsAssignableFrom<T>(device);
    }

    [DllImport("ZGuard.dll")]
    private static extern int ZG_StandIn_PresentCard(ulong number);

    [Fact]
    public async Task ZGuard_ReportsEachCardHeldToTheController()
    {
        var reader = await LoadDevice<IRfidReader>("RALDATIA.RfidReaders.ZGuard.ZGuardReader,RALDATIA.RfidReaders.ZGuard",
            """<Options PortName="/dev/ttyS0" Address="2" />""");
        var codes = new List<string>();
        var twoCards = new TaskCompletionSource();
        reader.ReadComplete += (_, result) =>
        {
            lock (codes)
            {
                codes.Add(result.Code);
                if (codes.Count == 2) twoCards.TrySetResult();
            }
        };
        // A card held before enabling is not reported.
        ZG_StandIn_PresentCard(0x0000000000AA);

        Assert.True((await reader.Enable()).IsSuccessful);
        ZG_StandIn_PresentCard(0x00000012AB34);
        ZG_StandIn_PresentCard(0x000000C0FFEE);
        await twoCards.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Equal(["00000012AB34", "000000C0FFEE"], codes);
        Assert.True((await reader.Disable()).IsSuccessful);
    }

    /// <summary>
    /// The reader connects on its plug event, the passport lying on it is scanned, and the visible
    /// image is taken. System.Drawing cannot make that image on Linux, so the scan ends there.
    /// </summary>
    [Fact]
    public async Task Calrefen_ScansThePresentedDocument_UpToTheVisibleImage()
    {
        var scanner = await LoadDevice<IDocumentScanner>("RALDATIA.DocumentScanners.Calrefen.PageScan.PageScan,RALDATIA.DocumentScanners.Calrefen.PageScan",
            """<Options ScanTimeoutMs="5000" MrzOcr="true" />""");

        var error = await Record.ExceptionAsync(scanner.Scan);

        if (OperatingSystem.IsWindows())
        {
            Assert.Null(error);
            return;
        }
        // GDI+ is missing here: the scan got as far as asking the reader for the visible image.
        var gdiMissing = Assert.IsType<TypeInitializationException>(error);
        Assert.IsType<DllNotFoundException>(gdiMissing.InnerException);
        Assert.Contains("Calrefen.FullPage.Api.GetImage", gdiMissing.StackTrace);
    }

    [Fact]
    public void Calrefen_DataObjects_FromEmptyJsonAndFromAList()
    {
        var parsed = Calrefen.JSON.Parse("{ \"a\": [], \"b\": {} }");

        Assert.Equal(0, parsed["a"].Size);
        Assert.Equal(0, parsed["b"].Size);
        Assert.Equal(2, new Calrefen.DataObject(new List<object> { 1, "x" }).Size);
    }

    [Fact]
    public async Task Custom_ScansTheSheet_ThenLedEjectAndRetract()
    {
        var scanner = await LoadDevice<IPageScanner>("RALDATIA.PageScanners.Custom.Generic.CustomPageScanner,RALDATIA.PageScanners.Custom.Generic",
            """<Options LibraryLogVerbosity="NONE" StatusPollIntervalMs="20" />""");

        // The stand-in starts with a sheet at the input; the scan waits for the driver to see it.
        var page = await scanner.Scan(new PageScanRequest { Dpi = 200, AfterScan = PageScanAfterAction.None, TimeoutMs = 5000 });

        var front = Convert.FromBase64String(page.FrontImage!);
        Assert.Equal([0xFF, 0xD8], front[..2]);
        Assert.Null(page.BackImage);
        Assert.Equal((200, 8, 8), (page.Dpi, page.WidthPx, page.HeightPx));

        Assert.True((await scanner.SetLed(PageScannerLedColor.Red, PageScannerLedMode.Flashing, PageScannerLedArea.Front)).IsSuccessful);
        Assert.Equal(new PageScannerLedState(PageScannerLedColor.Red, PageScannerLedMode.Flashing, PageScannerLedArea.Front, false), scanner.Led);

        // The scanned sheet is held: it goes back to the user, then is retracted into the scanner.
        var eject = await scanner.Eject();
        Assert.True(eject.IsSuccessful, eject.Message);
        Assert.True(scanner.PaperPresent);
        var removed = new TaskCompletionSource();
        scanner.PaperRemoved += _ => removed.TrySetResult();
        var retract = await scanner.Retract();
        Assert.True(retract.IsSuccessful, retract.Message);
        await removed.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    /// <summary>
    /// The reader is created and joined at initialization; with no document yet, AutoScan waits for
    /// one and the reading finishes. The visible image is a JPEG that GDI+ (missing here) would
    /// decode, so on Linux the scan ends with the driver's "no visible image" error.
    /// </summary>
    [Fact]
    public async Task Lorbevel_ReadsTheDocumentOnceItIsPresented()
    {
        var scanner = await LoadDevice<IDocumentScanner>("RALDATIA.DocumentScanners.Lorbevel.Lorbevel,RALDATIA.DocumentScanners.Lorbevel",
            """<Options ScanTimeoutMs="5000" ValidateDocument="true" />""");

        var error = await Record.ExceptionAsync(scanner.Scan);

        if (OperatingSystem.IsWindows())
        {
            Assert.Null(error);
            return;
        }
        var failed = Assert.IsType<DeviceOperationException>(error);
        Assert.Equal("Cannot read visible image from Lorbevel result.", failed.DeviceOperationResult.AdditionalMessage);
        Assert.True(scanner.DocumentPresented);
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        if (_manager != null) await _manager.UnloadDevices();
    }
}

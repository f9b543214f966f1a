/*
 * Emulates a page scanner in software. A scan waits for paper, pauses for the configured duration,
 * and then returns images loaded from the configured files or drawn on the fly. After a scan the
 * sheet stays held until Eject or Retract clears it, and any scan before that fails as busy. LED
 * changes and device checks only log or report success.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Input;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.PageScanner.Emulator;

public class PageScannerEmulator : PageScannerDevice<Options>, IPageScannerEmulator
{
    /// <summary>
    /// Resolution set on generated pages. It is also reported as the scan DPI when no front image
    /// file is configured.
    /// </summary>
    private const Int32 GeneratedImageDpi = 100;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// True from a finished scan until Eject or Retract, and it blocks further scans in between.
    /// </summary>
    private Boolean _paperHeld;

    public override String ManufacturerName => "Emulator";

    public override String ModelName => "Page Scanner";

    public PageScannerEmulator()
    {
        // These commands let a user simulate feeding a sheet in and taking it away by toggling
        // PaperPresent.
        InsertPaper = new DelegateCommand(() => PaperPresent = true);
        RemovePaper = new DelegateCommand(() => PaperPresent = false);
    }

    public ICommand InsertPaper { get; }
    public ICommand RemovePaper { get; }

    protected override Task<DeviceOperationResult> CheckInt() => Task.FromResult(new DeviceOperationResult(true));

    protected override async Task<ScannedPageDto> ScanImplementation(PageScanSettings settings)
    {
        if (_paperHeld)
        {
            throw new DeviceOperationException(new DeviceOperationResult(false,
                "The scanned sheet is held in the scanner. Eject or retract it first.",
                failReason: DeviceOperationFailReason.DeviceBusy));
        }

        await WaitForPaper(settings.ScanTimeoutMs);
        await Task.Delay(Options.ScanDurationMs);

        using var front = GetImage(Options.FrontImagePath, "Front side");
        // The back side is produced only for duplex scans; otherwise null is passed on.
        using var back = settings.Duplex ? GetImage(Options.BackImagePath, "Back side") : null;

        // Generated pages are drawn at 100 DPI, so the reported resolution follows the image
        // source. For example, an empty front path reports 100 whatever settings.Dpi asks for.
        var dpi = String.IsNullOrEmpty(Options.FrontImagePath) ? GeneratedImageDpi : settings.Dpi;
        var result = CreateResult(front, back, settings with { Dpi = dpi });
        // From here on, further scans fail until Eject or Retract resets this flag.
        _paperHeld = true;

        await PerformAfterScanAction(settings.AfterScan);

        return result;
    }

    protected override Task<DeviceOperationResult> EjectImplementation()
    {
        _logger.Info("Eject paper.");
        _paperHeld = false;

        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override Task<DeviceOperationResult> RetractImplementation()
    {
        _logger.Info("Retract paper.");
        _paperHeld = false;
        // Unlike eject, retract also takes the sheet away, so InsertPaper is needed again before
        // the next scan.
        PaperPresent = false;

        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override Task<DeviceOperationResult> SetLedImplementation(
        PageScannerLedColor color, PageScannerLedMode mode, PageScannerLedArea area)
    {
        _logger.Debug($"Led: {color} {mode} ({area})");

        return Task.FromResult(new DeviceOperationResult(true));
    }

    private Image GetImage(String imagePath, String text)
    {
        // A null or empty path falls back to a generated placeholder page labelled with the given
        // text.
        if (String.IsNullOrEmpty(imagePath))
            return GenerateImage(text);

        try
        {
            return Image.FromFile(imagePath);
        }
        catch (Exception ex)
        {
            var errorText = $"Error load image from path '{imagePath}'. Exception message: {ex.Message}";

            _logger.Error(ex, errorText);

            // A load failure surfaces as a failed device operation that carries the path and the
            // exception message.
            throw new DeviceOperationException(new DeviceOperationResult(false, errorText));
        }
    }

    private static Image GenerateImage(String text)
    {
        // 826 by 1169 pixels at 100 DPI is 8.26 by 11.69 inches, which is the A4 page size.
        const Int32 width = 826;
        const Int32 height = 1169;

        var image = new Bitmap(width, height);
        image.SetResolution(GeneratedImageDpi, GeneratedImageDpi);

        using var graphics = Graphics.FromImage(image);
        using var titleFont = new Font("Arial", 24f);
        using var infoFont = new Font("Arial", 12f);

        graphics.Clear(Color.White);
        graphics.DrawRectangle(Pens.Gray, 20, 20, width - 40, height - 40);
        graphics.DrawString("Page scanner emulator", titleFont, Brushes.Black, 40f, 40f);
        graphics.DrawString(text, titleFont, Brushes.DarkBlue, 40f, 90f);
        // The timestamp makes each generated page distinct from one scan to the next.
        graphics.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), infoFont, Brushes.Gray, 40f, 140f);

        return image;
    }
}

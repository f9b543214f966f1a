using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using NLog;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
/// Base for page scanners: scans a sheet with the request's settings, ejects or retracts it, drives
/// the LED bar and reports paper going in and out.
/// </summary>
public abstract class PageScannerDevice<T> : DeviceBase<T>, IPageScanner where T : PageScannerOptions, new()
{
    private const int PaperPollIntervalMs = 50;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private bool _paperPresent;

    private PageScannerLedState _led = PageScannerLedState.AutoOff;

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.PageScanner;

    public event PageScannerEventDelegate PaperInserted;

    public event PageScannerEventDelegate PaperRemoved;

    public bool PaperPresent
    {
        get => _paperPresent;
        protected set => SetProperty(ref _paperPresent, value, () =>
        {
            if (value)
            {
                PaperInserted?.Invoke(this);
            }
            else
            {
                PaperRemoved?.Invoke(this);
            }
        });
    }

    public PageScannerLedState Led
    {
        get => _led;
        private set => SetProperty(ref _led, value);
    }

    public async Task<ScannedPageDto> Scan(PageScanRequest request)
    {
        ThrowIfNotInitialized();

        var settings = new PageScanSettings(
            request?.Duplex ?? Options.Duplex,
            request?.Dpi ?? Options.Dpi,
            request?.ColorMode ?? Options.ColorMode,
            request?.AfterScan ?? Options.AfterScan,
            request?.TimeoutMs ?? Options.ScanTimeoutMs,
            Options.JpegQuality);

        SetState(DeviceState.Busy, "Scanning");
        try
        {
            return await ScanImplementation(settings);
        }
        finally
        {
            if (State == DeviceState.Busy)
            {
                State = DeviceState.Operational;
            }
        }
    }

    public Task<DeviceOperationResult> Eject() => PerformCompleteOperationSafe(EjectImplementation);

    public Task<DeviceOperationResult> Retract() => PerformCompleteOperationSafe(RetractImplementation);

    public async Task<DeviceOperationResult> SetLed(PageScannerLedColor color, PageScannerLedMode mode, PageScannerLedArea area)
    {
        var result = await PerformCompleteOperationSafe(() => SetLedImplementation(color, mode, area));
        if (result.IsSuccessful)
        {
            Led = new PageScannerLedState(color, mode, area, Auto: false);
        }

        return result;
    }

    /// <summary>
    /// Gives the LED back to automatic control, which starts from off.
    /// </summary>
    public async Task<DeviceOperationResult> SetLedAuto()
    {
        var auto = PageScannerLedState.AutoOff;
        var result = await PerformCompleteOperationSafe(() => SetLedImplementation(auto.Color, auto.Mode, auto.Area));
        if (result.IsSuccessful)
        {
            Led = auto;
        }

        return result;
    }

    protected abstract Task<ScannedPageDto> ScanImplementation(PageScanSettings settings);

    protected abstract Task<DeviceOperationResult> EjectImplementation();

    protected abstract Task<DeviceOperationResult> RetractImplementation();

    protected abstract Task<DeviceOperationResult> SetLedImplementation(PageScannerLedColor color, PageScannerLedMode mode, PageScannerLedArea area);

    /// <summary>
    /// Waits until paper is present; throws a device operation failure when none comes in time.
    /// </summary>
    protected async Task WaitForPaper(int timeoutMs)
    {
        var deadline = DateTime.UtcNow.AddMilliseconds(Math.Max(timeoutMs, 0));
        while (!PaperPresent)
        {
            if (DateTime.UtcNow >= deadline)
            {
                throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.PageScanner.OutOfPaper,
                    $"No paper was inserted within {timeoutMs} ms."));
            }

            await Task.Delay(PaperPollIntervalMs);
        }
    }

    /// <summary>
    /// Called by a driver when an eject hands the sheet back to the operator.
    /// </summary>
    protected virtual void OnPaperReturned()
    {
        _logger.Info("Paper returned to the operator.");
    }

    protected async Task<DeviceOperationResult> PerformAfterScanAction(PageScanAfterAction action)
    {
        var result = action switch
        {
            PageScanAfterAction.Eject => await EjectImplementation(),
            PageScanAfterAction.Retract => await RetractImplementation(),
            _ => new DeviceOperationResult(true)
        };

        if (!result.IsSuccessful)
        {
            _logger.Warn($"After scan action '{action}' failed: {result.Message}");
        }

        return result;
    }

    /// <summary>
    /// Result from images: JPEG, base64; the size is the front image's.
    /// </summary>
    protected ScannedPageDto CreateResult(Image front, Image back, PageScanSettings settings)
    {
        return new ScannedPageDto
        {
            FrontImage = ToBase64Jpeg(front),
            BackImage = back == null ? null : ToBase64Jpeg(back),
            Dpi = settings.Dpi,
            WidthPx = front.Width,
            HeightPx = front.Height
        };
    }

    /// <summary>
    /// Result from JPEG data the scanner already produced.
    /// </summary>
    protected ScannedPageDto CreateResult(byte[] front, byte[] back, int width, int height, PageScanSettings settings)
    {
        return new ScannedPageDto
        {
            FrontImage = Convert.ToBase64String(front),
            BackImage = back == null ? null : Convert.ToBase64String(back),
            Dpi = settings.Dpi,
            WidthPx = width,
            HeightPx = height
        };
    }

    private static string ToBase64Jpeg(Image image)
    {
        using var stream = new MemoryStream();
        image.Save(stream, ImageFormat.Jpeg);
        return Convert.ToBase64String(stream.ToArray());
    }
}

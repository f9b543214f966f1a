/*
 * Base class for text displays. Display passes the lines to the subclass's DisplayImplementation
 * and records in Lines what ended up shown. If there are more lines than SupportedLines, only a
 * warning is logged and the lines are still sent. On a failed result or an exception, Lines
 * becomes the single line "Display Error", and an exception becomes a failed result carrying its
 * message.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.Devices.Common.Devices;

public abstract class LedDisplayDevice<T> : DeviceBase<T>, ILedDisplay where T : LedDisplayOptions, new()
{
    private string[] _lines;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.Display;

    /// <summary>
    /// Taken from the options by default; subclasses may report a hardware limit instead.
    /// </summary>
    public virtual int SupportedLines => Options.SupportedLines;

    public string[] Lines
    {
        get => _lines;
        private set => SetProperty(ref _lines, value);
    }

    public async Task<DeviceOperationResult> Display(string[] lines)
    {
        if (lines.Length > SupportedLines)
        {
            _logger.Warn($"Try do display more lines {lines.Length} then supported {SupportedLines}.");
        }

        try
        {
            var res = await DisplayImplementation(lines);

            Lines = res.IsSuccessful ? lines : ["Display Error"];

            return res;
        }
        catch (Exception exc)
        {
            Lines = ["Display Error"];
            return new DeviceOperationResult(false, exc.Message);
        }
    }

    protected abstract Task<DeviceOperationResult> DisplayImplementation(string[] lines);
}

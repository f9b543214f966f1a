/*
 * Drives a printer through the CuCustomWndAPI wrapper, on top of the shared Printer base.
 * Initialization runs the base setup, starts the library, chooses a printer name and opens that
 * installed printer. Release tears down the device first, then the library. Status reads go
 * through GetStatus, and ParsePaperStatus turns the status flags into a PaperStatus stored in
 * LastPaperStatus. Image printing runs a background status monitor alongside the base print call,
 * and the monitor's outcome decides the result.
 */
namespace RALDATIA.Printers.Custom.Generic;

using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using global::Custom.CuCustomWndAPI;
using NLog;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;

/// <summary>
/// Exported through MEF as an IDeviceType, pairing the fixed Id with the Custom class.
/// </summary>
[Export(typeof(IDeviceType))]
public class CustomType : IDeviceType
{
    public Guid Id => new Guid("32F129E4-506C-428E-A876-901A398E7F0D");
    public Type Type => typeof(Custom);
}

public class Custom : Printer<Options>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Set on every failed initialization so that repeated failing attempts log the exception only
    /// once; cleared after a printer opens.
    /// </summary>
    private bool _errorShowed;
    private CuCustomWndAPIWrap _customWndApi;
    private CuCustomWndDevice _device;

    public override string ManufacturerName => "Custom";
    public override string ModelName => "Generic";

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        var customInitResult = await base.InitializeImplementation();
        // This sits outside the try, so a failed base initialization throws to the caller instead
        // of becoming a "Could not initialize printer" result.
        DeviceOperationException.ThrowIfNotSuccessful(customInitResult);

        try
        {
            // The wrapper is reused across re-initializations; Release nulls it, so the next
            // initialization builds a new one.
            _customWndApi ??= new CuCustomWndAPIWrap(CuCustomWndAPIWrap.CcwLogVerbosity.Off);
            _customWndApi.InitLibrary();
            _customWndApi.SetOpenDeviceMode(CuCustomWndAPIWrap.OpenDeviceMode.SizeDriverDpi);

            var printerList = _customWndApi.EnumInstalledPrinters();
            if (printerList == null || printerList.Length == 0)
            {
                _errorShowed = true;
                return new DeviceOperationResult(false, "Printer not found by Custom API");
            }

            // Blank names count as unset, for example "  " becomes null. Selection order is the
            // configured name, then the first online printer, then the first printer with any
            // name.
            var printerName = string.IsNullOrWhiteSpace(Options.PrinterName) ? null : Options.PrinterName;
            if (string.IsNullOrWhiteSpace(printerName))
            {
                foreach (var printer in printerList)
                {
                    if (printer.PrinterOnline)
                    {
                        printerName = printer.PrinterName;
                        break;
                    }
                }
            }

            // Fallback for when no listed printer reports itself online.
            if (string.IsNullOrWhiteSpace(printerName))
            {
                foreach (var printer in printerList)
                {
                    if (!string.IsNullOrWhiteSpace(printer.PrinterName))
                    {
                        printerName = printer.PrinterName;
                        break;
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(printerName))
            {
                _errorShowed = true;
                return new DeviceOperationResult(false, "Installed printer list is empty");
            }

            // The chosen name is written back so PrintPdfInt targets the same printer.
            Options.PrinterName = printerName;

            // Any device left open by an earlier initialization is terminated before the new one
            // is opened.
            _device?.Terminate();
            _device = _customWndApi.OpenInstalledPrinter(printerName);
            _errorShowed = false;
        }
        catch (Exception ex)
        {
            if (!_errorShowed)
            {
                _logger.Log(LogLevel.Error, ex, "Custom API initialization failed");
            }

            _errorShowed = true;
            return new DeviceOperationResult(false, "Could not initialize printer");
        }

        // On success the base result is returned unchanged.
        return customInitResult;
    }

    public override async Task<DeviceOperationResult> Release()
    {
        if (State == DeviceState.Finalized)
            return await Task.FromResult(new DeviceOperationResult(true, "Already finalized."));

        // A failed terminate still nulls the device in finally, but it returns before
        // DeInitLibrary and base.Release run.
        try
        {
            _device?.Terminate();
        }
        catch (Exception ex)
        {
            _logger.Log(LogLevel.Error, ex, "CuCustomWndDevice terminate failed");
            return new DeviceOperationResult(false, "Could not terminate printer");
        }
        finally
        {
            _device = null;
        }

        try
        {
            _customWndApi?.DeInitLibrary();
        }
        catch (Exception ex)
        {
            _logger.Log(LogLevel.Error, ex, "Custom API deinitialization failed");
            return new DeviceOperationResult(false, "Could not deinitialize printer SDK");
        }
        finally
        {
            _customWndApi = null;
        }

        return await base.Release();
    }

    protected override Task<PaperStatus> GetPaperStatusInt()
    {
        // On failure this returns Error without calling ParsePaperStatus, so LastPaperStatus keeps
        // its earlier value.
        if (!GetStatus(out var status))
            return Task.FromResult(PaperStatus.Error);

        return Task.FromResult(ParsePaperStatus(status));
    }

    protected override async Task<DeviceOperationResult> PrintImageInt(byte[] data)
    {
        var cts = new CancellationTokenSource();

        try
        {
            var cancellationToken = cts.Token;

            // The monitor is started before the print call so it can catch the spooling and
            // paper-rolling flags. It polls every 100 ms.
            var taskMonitorPrinter = Task.Factory.StartNew(() =>
            {
                var startTime = DateTime.Now;
                var printingStarted = false;

                while (true)
                {
                    var statusGetResult = GetStatus(out var status);
                    if (!statusGetResult)
                    {
                        _logger.Log(LogLevel.Error, "Monitor printer status failed");
                        return new DeviceOperationResult(false, "Printer status could not be determined");
                    }

                    var paperStatus = ParsePaperStatus(status);
                    var paperStatusLog = string.Empty;
                    // Any paper status rejected for printing ends monitoring with a failure, even
                    // in the middle of a print.
                    if (!PaperStatusIsOkForPrinting(paperStatus, ref paperStatusLog))
                        return new DeviceOperationResult(false, paperStatusLog);

                    // printingStarted latches once either flag is seen. For example, polls of
                    // false, true, true, false succeed on the fourth poll, when the flags clear
                    // after printing was seen.
                    var isPrintingStarted = status.StsSPOOLING || status.StsPAPERROLLING;
                    if (isPrintingStarted)
                    {
                        printingStarted = true;
                    }
                    else if (printingStarted)
                    {
                        // End monitoring
                        return new DeviceOperationResult(true);
                    }

                    // Cancellation is checked only after the status checks, so a bad status found
                    // in the same poll takes precedence.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return new DeviceOperationResult(true, "Monitoring canceled");
                    }

                    // Elapsed wall-clock time is measured from when the monitor started. With a 30
                    // s PrintTimeout that is roughly 300 polls, plus the time each status call
                    // takes.
                    if (DateTime.Now - startTime > Options.PrintTimeout)
                    {
                        paperStatusLog = $"Printer monitor timed out. " +
                            (isPrintingStarted ? "Printing was started." : "Printing was NOT started.");
                        _logger.Log(LogLevel.Error, paperStatusLog);
                        return new DeviceOperationResult(false, paperStatusLog);
                    }

                    Thread.Sleep(100);
                }
            }, cancellationToken);

            // If printing fails, the monitor is told to stop and the print failure is returned
            // without waiting for it.
            var printResult = await DefaultPrintImage(data);
            if (!printResult.IsSuccessful)
            {
                await cts.CancelAsync();
                return printResult;
            }

            // When printing succeeds, the overall result is whatever the monitor reports.
            var monitorResult = await taskMonitorPrinter;

            return monitorResult;
        }
        finally
        {
            cts.Dispose();
        }
    }

    protected override async Task<DeviceOperationResult> PrintPdfInt(Stream data, int fromPage = 0, int toPage = 0)
    {
        return await PrintPdfIntImplementation(data, Options.PrinterName, fromPage, toPage);
    }

    /// <summary>
    /// Both a missing device and a throwing status call set State to InitializationError and return
    /// false with status left null.
    /// </summary>
    private bool GetStatus(out PrinterStatus status)
    {
        status = null;

        if (_device == null)
        {
            State = DeviceState.InitializationError;
            _logger.Log(LogLevel.Error, "CuCustomWndDevice is not initialized");
            return false;
        }

        try
        {
            status = _device.GetPrinterFullStatus();
        }
        catch (Exception ex)
        {
            State = DeviceState.InitializationError;
            _logger.Log(LogLevel.Error, ex, "GetPrinterFullStatus call failed");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Flags are checked in priority order: jam, then no paper, then near end. For example, if jam
    /// and no-paper are both set, the result is PaperJam.
    /// </summary>
    private PaperStatus ParsePaperStatus(PrinterStatus status)
    {
        if (status == null)
        {
            LastPaperStatus = PaperStatus.Error;
            return LastPaperStatus;
        }

        if (status.StsPAPERJAM)
        {
            LastPaperStatus = PaperStatus.PaperJam;
        }
        else if (status.StsNOPAPER)
        {
            LastPaperStatus = PaperStatus.PaperEnd;
        }
        else if (status.StsVIRTUALPAPEREND || status.StsNEARENDPAP)
        {
            LastPaperStatus = PaperStatus.PaperLow;
        }
        else
        {
            LastPaperStatus = PaperStatus.Ok;
        }

        // A trace is written only when the raw status word changes, so steady polling does not
        // repeat the same line. A change in bits unrelated to paper still logs.
        if (_loggedPaperStatus != status.StatusDWORD)
        {
            _logger.Trace($"Paper status changes to: {LastPaperStatus}. Full code: {status.StatusDWORD}");
            _loggedPaperStatus = status.StatusDWORD;
        }

        return LastPaperStatus;
    }
    /// <summary>
    /// The last raw status word that was traced; it starts at 0.
    /// </summary>
    private uint _loggedPaperStatus;
}

/// <summary>
/// Adds nothing beyond PrinterOptions; it exists as the Options type argument for Printer.
/// </summary>
public class Options : PrinterOptions
{
}

/*
 * Wraps a native printer library as a Printer: initialization runs the base setup, enumerates
 * printers on the first run or when no name is set, and fills in the first discovered name. Each
 * status query goes through GetStatus, which maps the library's return code to a
 * DeviceOperationResult, and paper status is decoded from bit flags into LastPaperStatus.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using NLog;
using NPrinterCLib;

namespace RALDATIA.Printers.NPI;

public class NPI : Printer<Options>
{
    private readonly NClassLib _npiPrinters = new();
    private readonly Logger    _logger      = LogManager.GetCurrentClassLogger();

    public override string ManufacturerName { get; } = "NPI";
    public override string ModelName        { get; } = "Native API";

    /// <summary>
    /// Cleared after the first initialization so the printer list is logged only once.
    /// </summary>
    private bool _firstInitialization = true;

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        var initResult = await base.InitializeImplementation();
        DeviceOperationException.ThrowIfNotSuccessful(initResult);
            
        string printersList = string.Empty;

        if (_firstInitialization || string.IsNullOrEmpty(Options.PrinterName))
        {
            long arraySize = 0;
            // The first call with a null buffer fills arraySize, which sizes the builder for the
            // second call.
            _npiPrinters.NEnumPrinters(null, ref arraySize);
            var builder = new StringBuilder((int)arraySize);
            _npiPrinters.NEnumPrinters(builder, ref arraySize);
            printersList = builder.ToString();
        }
            
        if (_firstInitialization)
        {
            _logger.Info($"Available printers: {printersList}");
            _firstInitialization = false;
        }

        if (string.IsNullOrEmpty(Options.PrinterName))
        {
            // Takes the first non-empty comma-separated entry, so ",A,B" gives "A"; an empty list
            // leaves PrinterName null.
            Options.PrinterName = printersList.Split(',').FirstOrDefault(s => !string.IsNullOrEmpty(s));
            _logger.Info($"Printer name not defined. Auto discover: {Options.PrinterName}");
        }

        // Initialization succeeds only if the status query on the chosen printer succeeds.
        return GetStatus(out _);
    }

    protected override Task<PaperStatus> GetPaperStatusInt()
    {
        var result = GetStatus(out var status);
        if (!result.IsSuccessful)
            return Task.FromResult(PaperStatus.NotAvailable);

        return Task.FromResult(ParsePaperStatus(status));
    }

    protected override async Task<DeviceOperationResult> PrintImageInt(byte[] data)
    {
        return await base.PrintImageIntImplementation(data);
    }

    private DeviceOperationResult GetStatus(out long status)
    {
        // Return code 0 is success and -5 is reported as offline; any other code becomes a generic
        // error carrying the code.
        var result = _npiPrinters.NGetStatus(Options.PrinterName, out status);
        switch (result)
        {
            case 0:
                return new DeviceOperationResult(true);
            case -5:
                return new DeviceOperationResult(false, $"Printer offline: {result}");
        }
        return new DeviceOperationResult(false, $"Get status error: {result}");
    }

    private PaperStatus ParsePaperStatus(long status)
    {
        // Checks run in order and a later matching bit overrides an earlier one: 0x5 yields Error,
        // 0xC yields Warning, and a nonzero value with none of the low four bits, such as 0x10,
        // stays Unknown.
        LastPaperStatus = PaperStatus.Unknown;
        if (status == 0x00000000)
            LastPaperStatus = PaperStatus.PaperOk;
        if ((status & 0x00000001) == 0x00000001)
            LastPaperStatus = PaperStatus.OutOfPaper;
        if ((status & 0x00000002) == 0x00000002)
            LastPaperStatus = PaperStatus.Warning;
        if ((status & 0x00000004) == 0x00000004)
            LastPaperStatus = PaperStatus.Error;
        if ((status & 0x00000008) == 0x00000008)
            LastPaperStatus = PaperStatus.Warning;
        return LastPaperStatus;
    }
}

/*
 * Drives a printer installed in Windows. Initialization fills in the system default printer name
 * when none is configured. Health and paper checks query the Win32_Printer WMI class for that name
 * and map its numeric status fields onto device results. Every WMI query goes through
 * GetPrinterProperties, which reads the first matching printer's properties into a dictionary. The
 * name resolved during initialization is therefore shared state that every later check and PDF
 * print depends on. Image and PDF printing delegate to inherited implementations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using NLog;

namespace RALDATIA.Printers.WindowsPrinter;

public class WindowsPrinter : Printer<Options>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public override string ModelName { get; } = "Windows Printer";

    public override string ManufacturerName => "Microsoft";

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // The base initialization must succeed first; a failed result is turned into an exception
        // here rather than returned, so the name lookup below never runs after a base failure.
        var printerOperationResult = await base.InitializeImplementation();
        DeviceOperationException.ThrowIfNotSuccessful(printerOperationResult);

        if (string.IsNullOrEmpty(Options.PrinterName))
        {
            // A fresh PrinterSettings holds the system default printer's name, and writing it back
            // into Options makes every later WMI query and PDF print target that printer.
            var printerSettings = new System.Drawing.Printing.PrinterSettings();
            Options.PrinterName = printerSettings.PrinterName;
            _logger.Info($"Printer name not defined. Auto discover: {Options.PrinterName}");
        }

        // An empty name at this point means neither configuration nor the system supplied a
        // printer, which is reported with the NotFound reason.
        return string.IsNullOrEmpty(Options.PrinterName)
            ? new DeviceOperationResult(false, "Printer not found", failReason: DeviceOperationFailReason.NotFound)
            : new DeviceOperationResult(true);
    }

    protected override async Task<DeviceOperationResult> CheckInt()
    {
        // All three fields come from one query, so they describe the same printer at the same
        // moment.
        var printerStatusObject = GetPrinterProperties("PrinterStatus",
            "DetectedErrorState",
            "WorkOffline");

        // Null means no printer name matched or the WMI enumeration threw.
        if (printerStatusObject == null)
        {
            return new DeviceOperationResult(false, "Printer details not found");
        }

        // A null WMI value converts to 0 or false here, and a status of 0 ends in the error result
        // at the bottom.
        var printerStatus = Convert.ToInt32(printerStatusObject["PrinterStatus"]);
        var printerWorkOffline = Convert.ToBoolean(printerStatusObject["WorkOffline"]);

        //Printer is Offline
        if (printerStatus == 7 || printerWorkOffline)
        {
            return new DeviceOperationResult(false, "Printer is offline");
        }

        // Only status values 1 through 6 continue to the detailed check; any other value, such as
        // 0 or 9, falls through to the error result that names the raw value.
        if (printerStatus.In(1, 2, 3, 4, 5, 6))
        {
            var detectedErrorState = Convert.ToInt32(printerStatusObject["DetectedErrorState"]);

            // Error state 5 only sets a warning message and still runs the base check, 6 and 7
            // fail at once, and every other value is ignored here.
            switch (detectedErrorState)
            {
                case 5:
                    StateMessage = "Low Toner";
                    break;
                case 6:
                    return new DeviceOperationResult(false, "No Toner");
                case 7:
                    return new DeviceOperationResult(false, "Door Open");
            }

            return await base.CheckInt();
        }

        return new DeviceOperationResult(false, $"Error printer state: {printerStatus}");
    }

    protected override Task<PaperStatus> GetPaperStatusInt()
    {
        // Returns Unknown when the printer can't be queried; otherwise states 3 and 4 both map to
        // paper lack, 8 maps to a jam, and every other value counts as normal.
        var detectedErrorStateObject = GetPrinterProperty("DetectedErrorState");

        if (detectedErrorStateObject == null)
        {
            return Task.FromResult(PaperStatus.Unknown);
        }

        var detectedErrorState = Convert.ToInt32(detectedErrorStateObject);

        switch (detectedErrorState)
        {
            case 3:
                return Task.FromResult(PaperStatus.PaperLackInPrinter);

            case 4:
                return Task.FromResult(PaperStatus.PaperLackInPrinter);

            case 8:
                return Task.FromResult(PaperStatus.PaperJamming);
        }

        return Task.FromResult(PaperStatus.Normal);
    }

    protected override async Task<DeviceOperationResult> PrintImageInt(byte[] data)
    {
        return await PrintImageIntImplementation(data);
    }

    protected override async Task<DeviceOperationResult> PrintPdfInt(System.IO.Stream data, int fromPage = 0,
        int toPage = 0)
    {
        // The PDF path passes the resolved printer name explicitly, while the image path passes
        // only the data.
        return await PrintPdfIntImplementation(data, Options.PrinterName, fromPage, toPage);
    }

    private object GetPrinterProperty(string propertyName)
    {
        var properties = GetPrinterProperties(propertyName);
        // Relies on the query selecting just this one property, so the first dictionary value is
        // that property's value; null passes through when no printer was found.
        return properties?.Values.First();
    }

    private static string EscapeWql(string value)
    {
        // Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
        // not doubled again; e.g. Lab's\Desk becomes Lab\'s\\Desk.
        return value?.Replace("\\", "\\\\").Replace("'", "\\'");
    }

    private Dictionary<string, object> GetPrinterProperties(params string[] propertiesNames)
    {
        // The leading % with no trailing wildcard matches names ending in the configured name,
        // e.g. Desk also matches a network printer whose full name ends in Desk.
        var queryString = $"SELECT {string.Join(",", propertiesNames)} from Win32_Printer WHERE Name LIKE '%" +
                          EscapeWql(Options.PrinterName) + "'";

        using var searcher = new ManagementObjectSearcher(queryString);
        using var collection = searcher.Get();
        // An error raised while enumerating the results is logged and reported as null, the same
        // as finding no printer.
        try
        {
            // Returns from inside the loop, so only the first matching printer is read and any
            // further matches are ignored.
            foreach (var printerObject in collection)
            {
                var parameters = new Dictionary<string, object>();
                foreach (var property in printerObject.Properties)
                {
                    parameters.Add(property.Name, property.Value);
                }

                return parameters;
            }
        }
        catch (ManagementException ex)
        {
            _logger.Error(ex);
            return null;
        }

        return null;
    }

    private void PrintAllPrinterProperties()
    {
        // Uses the same name filter as GetPrinterProperties but selects every property and logs
        // each name:value pair for all matching printers, not just the first.
        var queryString = "SELECT * from Win32_Printer WHERE Name LIKE '%" +
                          EscapeWql(Options.PrinterName) + "'";

        using var searcher = new ManagementObjectSearcher(queryString);
        using var collection = searcher.Get();
        try
        {
            foreach (var printerObject in collection)
            {
                foreach (var property in printerObject.Properties)
                {
                    _logger.Info($"{property.Name}:{property.Value}");
                }
            }
        }
        catch (ManagementException ex)
        {
            _logger.Error(ex);
        }
    }
}

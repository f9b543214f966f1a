/*
 * Drives a Migra LED display over TCP. Each operation opens a new MigraClient to the configured IP
 * and port, uses it and disposes it. The health check reads the first configured line address, and
 * display writes each line to its matching address in order.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;

namespace RALDATIA.LedDisplays.Migra;

public class LedDisplayMigra : LedDisplayDevice<Options>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public override string ManufacturerName => "microSYST";

    public override string ModelName => "Migra";

    protected override async Task<DeviceOperationResult> CheckInt()
    {
        try
        {
            // The constructor connects at once, so an unreachable host throws here and the catch
            // turns it into a failed result.
            await using MigraClient migraClient = new(Options.IpAddress, Options.IpPort);

            if (Options.LinesAddresses.Length < 1)
            {
                _logger.Warn("Lines addresses are empty.");
                // With no addresses there is nothing to probe, so the check succeeds after the
                // warning even though only the connection was tested.
                return new DeviceOperationResult(true);
            }

            // Only a completed read round trip matters; the returned text is discarded.
            await migraClient.ReadString(Options.LinesAddresses[0]);
            return new DeviceOperationResult(true);
        }
        catch (Exception e)
        {
            return new DeviceOperationResult(false, e.Message);
        }
    }

    protected override async Task<DeviceOperationResult> DisplayImplementation(string[] lines)
    {
        // Short input is copied into a five-slot array, with the gaps filled by a single space;
        // for example, two lines give [a, b, " ", " ", " "], so the later addresses receive a
        // blank.
        if (lines.Length < SupportedLines)
        {
            string[] result = new string[5];
            int len = Math.Min(lines.Length, 5);
            for (int i = 0; i < len; i++)
            {
                result[i] = lines[i];
            }

            for (int i = len; i < 5; i++)
            {
                result[i] = " ";
            }

            lines = result;
        }

        await using MigraClient migraClient = new(Options.IpAddress, Options.IpPort);

        for (int i = 0; i < lines.Length; i++)
        {
            // Line i uses the i-th configured address, and missing entries become -1. Any address
            // of zero or below is skipped with a warning.
            int address = Options.LinesAddresses.Length > i ? Options.LinesAddresses[i] : -1;
            if (address > 0)
            {
                await migraClient.WriteString(address, lines[i]);
                // Blocks the thread for 100 ms after each write, before the next telegram is sent.
                Thread.Sleep(100);
                continue;
            }

            _logger.Warn($"Address for line {i}, not defined.");
        }

        return new DeviceOperationResult(true);
    }
}

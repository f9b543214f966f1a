/*
 * Declares asynchronous export of device logs between two timestamps.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDeviceLogsExporter
{
    Task ExportDeviceLogs(DateTime from, DateTime to, CancellationToken cancellationToken);
}

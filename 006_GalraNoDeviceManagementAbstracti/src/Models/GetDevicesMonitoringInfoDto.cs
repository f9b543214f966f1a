/*
 * Query options for device monitoring info: filter, search text, sort string, optional start and
 * end indexes, and flags for filling company names and ignoring the page limit.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public sealed class GetDevicesMonitoringInfoDto
{
    public MonitoringDevicesFilter Filter { get; set; }
    public string Search { get; set; }
    public bool FillCompaniesNames { get; set; }
    public string Sort { get; set; }
    public int? StartIndex { get; set; }
    public int? EndIndex { get; set; }
    public bool IgnoreMaxPageRestriction { get; set; }
}

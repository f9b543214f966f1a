/*
 * From and To bounds for exporting device logs, with no ordering check.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class ExportDeviceLogsDto
{
    public DateTime From { get; set; }
    public DateTime To { get; set; }
}

/*
 * One timestamped memory sample: peak general usage, peak player usage and total size, all as
 * longs.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public sealed class DeviceRamStatisticsItemDto
{
    public DateTime Timestamp { get; set; }
    public long GeneralUsagePeakSize { get; set; }
    public long PlayerUsagePeakSize { get; set; }
    public long TotalSize { get; set; }
}

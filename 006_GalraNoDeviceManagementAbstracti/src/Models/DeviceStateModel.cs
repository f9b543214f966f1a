/*
 * State report for a device: hardware states, optional status, IP address, memory and CPU figures,
 * disk usage and size, a time, identifiers of playing item histories, and whether an update is in
 * progress.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceStateModel
{
    public IEnumerable<DeviceHardwareStateModel> DeviceHardwareStates { get; set; }
    public DeviceStatus? Status { get; set; }
    public string IpAddress { get; set; }
    /// <summary>
    /// Memory and disk figures are nullable longs, while the CPU values are nullable bytes.
    /// </summary>
    public long? MemoryUsage { get; set; }
    public long? MemoryUsagePeak { get; set; }
    public long? MemoryPlayerUsage { get; set; }
    public long? MemoryPlayerUsagePeak { get; set; }
    public long? MemorySize { get; set; }
    public DateTime? Time { get; set; }
    public byte? CpuUsage { get; set; }
    public byte? CpuUsagePeak { get; set; }
    public long? DiskUsage { get; set; }
    public long? DiskSize { get; set; }
    public Guid[] PlayingItemsHistoriesIds { get; set; }
    public bool UpdateInProgress { get; set; }
}

/*
 * Monitoring snapshot of one device: company and group names, status, CPU, memory and disk usage,
 * attached hardware, last access, preview, update state, operating system and component versions,
 * startup and logon flags, and access type. It implements IModelWithId and takes UpdateStatus from
 * the abstractions enums.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Abstractions.Enums;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceMonitoringInfo : IModelWithId
{
    public Guid Id { get; set; }
    public Guid CompanyId { get; set; }
    public string CompanyName { get; set; }
    public DeviceStatus Status { get; set; }
    public string Name { get; set; }
    public string GroupName { get; set; }
    /// <summary>
    /// These usage values are nullable bytes, so each holds 0 to 255 or null; nothing here limits
    /// them to 100.
    /// </summary>
    public byte? CpuUsage { get; set; }
    public byte? CpuUsagePeak { get; set; }
    public byte? MemoryUsagePercents { get; set; }
    public byte? MemoryUsagePeakPercents { get; set; }
    public byte? DiskUsagePercents { get; set; }
    public byte? DiskFreePercents { get; set; }
    public long? DiskUsage { get; set; }
    public long? DiskFree { get; set; }
    public DeviceHardwareDto[] DeviceHardware { get; set; }
    public DateTime? LastAccess { get; set; }
    public Guid? PreviewId { get; set; }
    public string PreviewUrl { get; set; }
    public DateTime? PreviewUpdated { get; set; }
    public bool CanBeUpdated { get; set; }
    public UpdateStatus UpdateStatus { get; set; }
    public string OperationSystem { get; set; }
    public string PlayerVersion { get; set; }
    /// <summary>
    /// PlayerVersionNumber and RendererVersionNumber are longs kept beside the version strings, and
    /// nothing in this class keeps each pair in step.
    /// </summary>
    public long PlayerVersionNumber { get; set; }
    public string RendererVersion { get; set; }
    public long RendererVersionNumber { get; set; }
    public bool HasAdministratorPermissions { get; set; }
    public bool AutoStart { get; set; }
    public bool StartPlaybackWithApplication { get; set; }
    public bool AutoLogon { get; set; }
    public bool RebootAvailable { get; set; }
    public bool RestartPlayerAvailable { get; set; }
    public bool UpdateAdvanced { get; set; }
    public AccessType AccessType { get; set; }
}

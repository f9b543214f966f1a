/*
 * A log entry without a device identifier where, unlike DeviceLogDto, the log time is optional.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceLogModel
{
    public string Message { get; set; }
    public LogType LogType { get; set; }
    public DateTime? LogTime { get; set; }
    public DeviceLogEventId? EventId { get; set; }
}

/*
 * One log entry tied to a device, with message, type, a required log time and an optional event
 * identifier.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceLogDto
{
    public Guid DeviceId { get; set; }
    public string Message { get; set; }
    public LogType LogType { get; set; }
    public DateTime LogTime { get; set; }
    public DeviceLogEventId? EventId { get; set; }
}

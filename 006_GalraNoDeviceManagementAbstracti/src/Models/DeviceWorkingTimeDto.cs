/*
 * One working window for a WorkingTimeDay; nothing here checks that From precedes To.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceWorkingTimeDto
{
    public WorkingTimeDay Day { get; set; }
    public TimeSpan From { get; set; }
    public TimeSpan To { get; set; }
}

/*
 * Same day, From and To fields as DeviceWorkingTimeDto, used by DeviceModel's schedule.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceWorkingTimeModel
{
    public WorkingTimeDay Day { get; set; }
    public TimeSpan From { get; set; }
    public TimeSpan To { get; set; }
}

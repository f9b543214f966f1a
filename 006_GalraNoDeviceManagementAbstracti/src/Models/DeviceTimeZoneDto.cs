/*
 * Pairs a device identifier with its time zone held as a string.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceTimeZoneDto
{
    public Guid Id { get; set; }
    public string TimeZone { get; set; }
}

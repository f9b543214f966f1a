/*
 * Per-status device counts taken at one point in time.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DevicesInStatusOnTime
{
    public DateTime DateTime { get; set; }
    public DevicesInStatus[] DevicesInStatuses { get; set; }
}

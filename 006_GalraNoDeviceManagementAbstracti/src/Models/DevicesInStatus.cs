/*
 * Count of devices that are in one DeviceStatus.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DevicesInStatus
{
    public DeviceStatus Status { get; set; }
    public int Count { get; set; }
}

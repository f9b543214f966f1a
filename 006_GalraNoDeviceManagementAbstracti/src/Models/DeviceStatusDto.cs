/*
 * Pairs a device identifier with a DeviceStatus value.
 */
using System;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceStatusDto
{
    public Guid Id { get; set; }
    public DeviceStatus Status { get; set; }
}

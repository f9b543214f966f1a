/*
 * Places a device at a latitude and longitude with its name, group name and status; unlike
 * DeviceAddressDto, both coordinates are non-nullable and default to 0.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceCoordinates
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string GroupName { get; set; }
    public DeviceStatus Status { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}

/*
 * Links a named device of a given hardware type to a gate, with a flag saying whether it is an
 * entrance.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.ParkingManagement.Abstractions.Models;

public class HardwareItemDto
{
    public Guid GateId { get; set; }
    public bool Entrance { get; set; }
    public DeviceHardwareType DeviceHardwareType { get; set; }
    public string DeviceHardwareName { get; set; }
}

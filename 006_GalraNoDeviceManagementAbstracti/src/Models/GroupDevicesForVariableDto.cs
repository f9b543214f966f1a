/*
 * A group, by identifier and name, with its devices as DeviceForVariableDto entries.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class GroupDevicesForVariableDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public DeviceForVariableDto[] Devices { get; set; }
}

/*
 * Extends UpdateDeviceVariableDto with the owning device or group identifiers, plugin name, name
 * and variable type.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class CreateDeviceVariableDto : UpdateDeviceVariableDto
{
    public Guid? DeviceId { get; set; }
    public Guid? GroupId { get; set; }
    public string PluginName { get; set; }
    public string Name { get; set; }
    public DeviceVariableType Type { get; set; }
}

/*
 * Device variable with an optional owning device, type, name, plugin name and object values keyed
 * by string; unlike DeviceVariableDto, it has no group link.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceScopedVariableDto
{
    public Guid Id { get; set; }
    public Guid? DeviceId { get; set; }
    public DeviceVariableType Type { get; set; }
    public string Name { get; set; }
    public string PluginName { get; set; }
    public IDictionary<string, object> Values { get; set; }
}

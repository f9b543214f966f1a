/*
 * Variable owned by a device or group, with type, name, plugin name, description, values in two
 * object dictionaries, and flags telling whether group or company variables exist for it.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public sealed class DeviceVariableDto
{
    public Guid Id { get; set; }
    public Guid? DeviceId { get; set; }
    public Guid? GroupId { get; set; }
    public DeviceVariableType Type { get; set; }
    public string Name { get; set; }
    public string PluginName { get; set; }
    public string Description { get; set; }
    public IDictionary<string, object> Values { get; set; }
    /// <summary>
    /// Maps strings to object, the same type as Values.
    /// </summary>
    public IDictionary<string, object> ValuesStrings { get; set; }
    public bool HasGroupVariable { get; set; }
    public bool HasCompanyVariable { get; set; }
}

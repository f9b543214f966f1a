/*
 * A device with an optional variable identifier and values held as string-to-string pairs.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceForVariableDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid? VariableId { get; set; }
    public IDictionary<string, string> Values { get; set; }
}

/*
 * Names a hardware item by HardwareId and carries its display name and configuration text.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class CreateOrUpdateDeviceHardwareDto
{
    public Guid HardwareId { get; set; }
    public string Name { get; set; }
    public string Config { get; set; }
}

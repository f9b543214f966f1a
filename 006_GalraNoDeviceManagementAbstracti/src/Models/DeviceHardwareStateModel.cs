/*
 * Reports one hardware item's state by HardwareId, with a required status, a text description and
 * an array of status details.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceHardwareStateModel
{
    public Guid HardwareId { get; set; }
    public string Name { get; set; }
    public DeviceHardwareStatus Status { get; set; }
    public string StatusDescription { get; set; }
    public DeviceHardwareStatusDetail[] StatusDetail { get; set; }
}

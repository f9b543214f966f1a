/*
 * One hardware item attached to a device. It has its own Id separate from HardwareId, plus type,
 * name, configuration, maker and model, last access, an optional status with description, and a
 * Disabled flag.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceHardwareDto : IModelWithId
{
    public Guid Id { get; set; }
    public Guid HardwareId { get; set; }
    public HardwareType Type { get; set; }
    public string Name { get; set; }
    public string Config { get; set; }
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public DateTime? LastAccess { get; set; }
    /// <summary>
    /// Nullable here, while DeviceHardwareStateModel requires a status.
    /// </summary>
    public DeviceHardwareStatus? Status { get; set; }
    public string StatusDescription { get; set; }
    public bool Disabled { get; set; }
}

/*
 * Extends ObjectIdWithName with a device status.
 */
using GalraNo.Common.Models.Dto;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceNameAndStatusDto : ObjectIdWithName
{
    public DeviceStatus Status { get; set; }
}

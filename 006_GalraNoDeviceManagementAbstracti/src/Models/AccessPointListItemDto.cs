/*
 * List row for an access point that pairs each linked identifier (access mode, device, location
 * and area) with that item's display name, and adds the linked device's status so a row shows all
 * of them together.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class AccessPointListItemDto : IModelWithId
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid AccessModeId { get; set; }
    public string AccessModeName { get; set; }
    public Guid DeviceId { get; set; }
    public string DeviceName { get; set; }
    public DeviceStatus DeviceStatus { get; set; }
    public Guid LocationId { get; set; }
    public string LocationName { get; set; }
    public Guid AreaId { get; set; }
    public string AreaName { get; set; }
    public string TagName { get; set; }
}

/*
 * Describes an access point by identifier and name and links it by Guid to one device, access
 * mode, location and area, plus a tag name.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class AccessPointDto : IModelWithId
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid DeviceId { get; set; }
    public Guid AccessModeId { get; set; }
    public Guid LocationId { get; set; }
    public Guid AreaId { get; set; }
    public string TagName { get; set; }
}

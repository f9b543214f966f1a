/*
 * Editable fields of an access point: the same links and tag as AccessPointDto, but without an
 * identifier.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class AccessPointProperties
{
    public string Name { get; set; }
    public Guid DeviceId { get; set; }
    public Guid AccessModeId { get; set; }
    public Guid LocationId { get; set; }
    public Guid AreaId { get; set; }
    public string TagName { get; set; }
}

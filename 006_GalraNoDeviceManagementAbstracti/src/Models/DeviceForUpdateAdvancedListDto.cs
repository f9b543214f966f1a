/*
 * Row describing a device by company, group, name, player version and status; GroupId is a
 * non-nullable Guid here, while DeviceDto allows null.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceForUpdateAdvancedListDto : IModelWithId
{
    public Guid Id { get; set; }
    public Guid CompanyId { get; set; }
    public string CompanyName { get; set; }
    public Guid GroupId { get; set; }
    public string GroupName { get; set; }
    public string Name { get; set; }
    public string PlayerVersion { get; set; }
    public DeviceStatus Status { get; set; }
}

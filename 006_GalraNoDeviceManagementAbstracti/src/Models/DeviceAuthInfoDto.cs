/*
 * Minimal device facts: identifier, optional group, company, status and access type, with no names
 * or settings.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceAuthInfoDto
{
    public Guid Id { get; set; }
    public Guid? GroupId { get; set; }
    public Guid CompanyId { get; set; }
    public DeviceStatus Status { get; set; }
    public AccessType AccessType { get; set; }
}

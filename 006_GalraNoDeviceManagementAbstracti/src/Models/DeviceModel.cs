/*
 * Device description keyed by DeviceId, with a required GroupId and an optional CompanyId, current
 * and next package names, access type, address and working schedule. Working times use
 * DeviceWorkingTimeModel, which has the same fields as DeviceWorkingTimeDto.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceModel
{
    public Guid DeviceId { get; set; }
    public Guid GroupId { get; set; }
    public Guid? CompanyId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string CurrentPackage { get; set; }
    public string NextPackage { get; set; }
    public AccessType AccessType { get; set; }
    public DeviceAddressDto Address { get; set; }
    public WorkingTimeType WorkingTimeType { get; set; }
    public IEnumerable<DeviceWorkingTimeModel> DeviceWorkingTimes { get; set; }
    public IEnumerable<DateTime> DeviceNonWorkingDays { get; set; }
}

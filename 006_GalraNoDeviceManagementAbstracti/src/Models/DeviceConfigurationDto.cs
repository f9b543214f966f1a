/*
 * Gathers a device's configuration in one object: identity, group and company, address, a nested
 * DeviceSettingsDto, working schedule and non-working days, license data, packages, and several
 * settings that DeviceSettingsDto also holds.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceConfigurationDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid? GroupId { get; set; }
    public string GroupName { get; set; }
    public Guid CompanyId { get; set; }
    public DeviceAddressDto Address { get; set; }
    public DeviceSettingsDto Settings { get; set; }
    public WorkingTimeType WorkingTimeType { get; set; }
    public IEnumerable<DeviceWorkingTimeDto> DeviceWorkingTimes { get; set; }
    public IEnumerable<DateTime> DeviceNonWorkingDays { get; set; }
    public DateTime? LicenseExpirationDate { get; set; }
    public string LicenseName { get; set; }
    public string Sign { get; set; }
    public int ScreenShotsInterval { get; set; }
    public bool StoreFullPoPLogging { get; set; }
    public string UnlockPlayerPin { get; set; }
    /// <summary>
    /// StoreHistory and StoreLogs start as true, so an instance that never sets them keeps both on,
    /// while ScreenShotsInterval, StoreFullPoPLogging and UnlockPlayerPin fall back to 0, false and
    /// null.
    /// </summary>
    public bool StoreHistory { get; set; } = true;
    public bool StoreLogs { get; set; } = true;
    public IEnumerable<DevicePackageDto> DevicePackages { get; set; }
    public string LuckyPennyLicense { get; set; }
}

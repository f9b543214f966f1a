/*
 * Full view of a device: identity, group and company, current and next content, access and device
 * type, status, last access, address, preview image, working schedule, runtime info, attached
 * hardware, license and settings. It implements IModelWithId and is the base of
 * DeviceIntermediateDto, which adds a license identifier.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.Common.Models.Dto;
using GalraNo.UserManagement.Models;
using System;
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceDto : IModelWithId
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? GroupId { get; set; }
    public string GroupName { get; set; }
    public Guid CompanyId { get; set; }
    public string UnlockPlayerPin { get; set; }
    public DeviceContentDto CurrentContent { get; set; }
    public DeviceContentDto NextContent { get; set; }
    public AccessType AccessType { get; set; }
    public DeviceType DeviceType { get; set; }
    public DeviceStatus Status { get; set; }
    public DateTime? LastAccess { get; set; }
    public DeviceAddressDto Address { get; set; }
    /// <summary>
    /// The preview identifier, both URLs and PreviewImageUpdated can each be null, so a device can
    /// be described without any preview data.
    /// </summary>
    public Guid? PreviewImageId { get; set; }
    public string PreviewImageUrl { get; set; }
    public string PreviewImageDownloadUrl { get; set; }
    public DateTime? PreviewImageUpdated { get; set; }
    public int ScreenShotsInterval { get; set; }
    public WorkingTimeType WorkingTimeType { get; set; }
    public IEnumerable<DeviceWorkingTimeDto> DeviceWorkingTimes { get; set; }
    public IEnumerable<DateTime> DeviceNonWorkingDays { get; set; }
    public DeviceInfoDto DeviceInfo { get; set; }
    public IEnumerable<DeviceHardwareDto> DeviceHardwares { get; set; }
    public LicenseDto License { get; set; }
    public string Sign { get; set; }
    /// <summary>
    /// Both flags default to true, so an instance built without setting them keeps history and log
    /// storage on; the other settings take type defaults.
    /// </summary>
    public bool StoreHistory { get; set; } = true;
    public bool StoreLogs { get; set; } = true;
}

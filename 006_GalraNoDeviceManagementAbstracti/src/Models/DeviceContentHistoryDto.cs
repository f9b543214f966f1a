/*
 * Content history entry that implements IContentModel. Unlike CreateDeviceContentHistoryDto, its
 * Id is required, it adds ContentTitle and CompanyId, and it has no order item fields.
 */
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceContentHistoryDto : IContentModel
{
    public Guid Id { get; set; }

    public Guid? ParentId { get; set; }

    public Guid DeviceId { get; set; }

    public Guid ContentId { get; set; }

    public string ContentTitle { get; set; }

    public ContentType ContentType { get; set; }

    public ContentPlayType ContentPlayType { get; set; }

    public DateTime StartDateTime { get; set; }

    public DateTime? EndDateTime { get; set; }

    /// <summary>
    /// Held as a string here, while DeviceDto and other device models hold CompanyId as a Guid.
    /// </summary>
    public string CompanyId { get; set; }
}

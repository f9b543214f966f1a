/*
 * Input for recording a device content history entry. Id, ParentId and the order item pair are
 * nullable, while the device, content, type, play type and start time are required value types.
 */
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class CreateDeviceContentHistoryDto
{
    public Guid? Id { get; set; }

    public Guid? ParentId { get; set; }

    public Guid DeviceId { get; set; }

    public Guid ContentId { get; set; }

    public ContentType ContentType { get; set; }

    public Guid? OrderItemId { get; set; }

    public OrderItemType? OrderItemType { get; set; }

    public ContentPlayType ContentPlayType { get; set; }

    public DateTime StartDateTime { get; set; }

    /// <summary>
    /// Defaults to null, so an entry created without it has no end time.
    /// </summary>
    public DateTime? EndDateTime { get; set; } = null;
}

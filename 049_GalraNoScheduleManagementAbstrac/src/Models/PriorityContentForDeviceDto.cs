/*
 * Priority content as delivered for a device: the content to play, a start date that may be null,
 * whether every group is targeted, and whether closing is allowed.
 */
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class PriorityContentForDeviceDto
    {
        public Guid Id { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public DateTime? StartPlayDate { get; set; }

        public bool IsAllGroups { get; set; }

        public bool AllowClosing { get; set; }
    }
}

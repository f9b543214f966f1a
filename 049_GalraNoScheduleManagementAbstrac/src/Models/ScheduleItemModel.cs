/*
 * Input form of one schedule item, used as the element type of UpdateScheduleDto.ScheduleItems. It
 * holds the content reference, timing, recurrence fields and priority, with no title, status or
 * removed occurrences.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ScheduleItemModel
    {
        public Guid Id { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentParameter { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Byte fields, so each value must fit in 0 to 255.
        /// </summary>
        public byte Interval { get; set; }

        public byte Days { get; set; }

        public byte Day { get; set; }

        public byte Month { get; set; }

        public bool UseIndex { get; set; }

        public byte Index { get; set; }

        public int Occurrences { get; set; }

        public int Priority { get; set; }
    }
}

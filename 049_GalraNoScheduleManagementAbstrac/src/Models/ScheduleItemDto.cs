/*
 * Schedule item as read back, implementing IContentModel: the content reference, title and
 * parameter, timing and recurrence fields, priority and removed occurrences. Unlike the published
 * form, it adds a series master link, a next play time and a content status, and has no thumbnail
 * URL.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ScheduleItemDto : IContentModel
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable, so an item need not point to a series master.
        /// </summary>
        public Guid? SeriesMasterId { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentParameter { get; set; }

        public string ContentTitle { get; set; }

        /// <summary>
        /// Nullable, so an item need not have a next play time.
        /// </summary>
        public DateTime? NextPlayDateTime { get; set; }

        /// <summary>
        /// Nullable ProjectStatus, so the content status may be absent.
        /// </summary>
        public ProjectStatus? ContentStatus { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Recurrence fields are bytes, each limited to 0 to 255.
        /// </summary>
        public byte Interval { get; set; }

        public byte Days { get; set; }

        public byte Day { get; set; }

        public byte Month { get; set; }

        public bool UseIndex { get; set; }

        public byte Index { get; set; }

        public int Occurrences { get; set; }

        public int Priority { get; set; }

        public DateTime[] DeletedOccurrences { get; set; }
    }
}

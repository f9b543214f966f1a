/*
 * Published form of one schedule item: the content to play and its parameter, a start and end
 * time, a recurrence description, an occurrence count, a priority and removed occurrence dates,
 * plus the content title and thumbnail URL for display. It implements IContentModel.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class PublishedScheduleItemDto : IContentModel
    {
        public Guid Id { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentParameter { get; set; }

        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Interval, Days, Day, Month and Index are bytes, so each holds 0 to 255.
        /// </summary>
        public byte Interval { get; set; }

        public byte Days { get; set; }

        public byte Day { get; set; }

        public byte Month { get; set; }

        public bool UseIndex { get; set; }

        public byte Index { get; set; }

        public string ContentTitle { get; set; }

        public string ContentThumbnailUrl { get; set; }

        /// <summary>
        /// Occurrences and Priority are plain ints with no range check here.
        /// </summary>
        public int Occurrences { get; set; }

        public int Priority { get; set; }

        public DateTime[] DeletedOccurrences { get; set; }
    }
}

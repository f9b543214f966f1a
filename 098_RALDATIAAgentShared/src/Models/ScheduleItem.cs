/*
 * Schedule entry naming the content to play between a start and an end time, along with
 * recurrence, priority and deleted-occurrence data. Before anything is assigned, Interval is 1,
 * Days is 255, Day is 1 and Month is 1. Equality and hashing use only ContentId, StartDateTime and
 * EndDateTime. Entries that differ in recurrence, priority, parameter or title therefore compare
 * equal.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Enums;
using GalraNo.ScheduleManagement.Domain.Shared;
using GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations;

namespace RALDATIA.Agent.Shared.Models
{
    public class ScheduleItem : IScheduleItem
    {
        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        public byte Interval { get; set; } = 1;

        public byte Days { get; set; } = 255;

        public byte Day { get; set; } = 1;

        public byte Month { get; set; } = 1;

        public RecurrenceType RecurrenceType { get; set; }

        public bool UseIndex { get; set; }

        public byte Index { get; set; }

        public Guid ContentId { get; set; }
        public ContentType ContentType { get; set;}
        public string ContentParameter { get; set; }
        public string ContentTitle { get; set; }
        public string ContentThumbnailUrl { get; set; }
        public int Occurrences { get; set; }
        public int Priority { get; set; }

        public IReadOnlyCollection<DateTime> DeletedOccurrences { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is ScheduleItem another)
            {
                return ContentId == another.ContentId &&
                       StartDateTime == another.StartDateTime &&
                       EndDateTime == another.EndDateTime;
            }

            // Any object that is not a ScheduleItem falls back to reference equality, which gives
            // false for it.
            return base.Equals(obj);
        }

        /// <summary>
        /// Built from the same three fields as Equals, so equal entries hash alike. Each step
        /// multiplies by 397 before the XOR.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = ContentId.GetHashCode();
            hashCode = (hashCode * 397) ^ StartDateTime.GetHashCode();
            hashCode = (hashCode * 397) ^ EndDateTime.GetHashCode();

            return hashCode;
        }
    }
}

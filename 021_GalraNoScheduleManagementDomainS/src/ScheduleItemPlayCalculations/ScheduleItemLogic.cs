/*
 * Turns an IScheduleItem into a one-event Ical.Net calendar and queries that calendar's
 * occurrences. The answers are whether the item plays at a given time, and when it next starts or
 * stops. Every public method builds a new calendar through MapItem, which calls MapRecurrence and
 * MapDays, and no state is kept between calls. NextPlay, StartPlay and StopPlay search a window
 * that doubles after each empty pass and return null if all passes find nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using GalraNo.Common.Extensions;

namespace GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations
{
    /// <summary>
    /// Determines if item should be played now
    /// </summary>
    public static class ScheduleItemLogic
    {
        /// <summary>
        /// Detects when given schedule item will play the next time after given time
        /// </summary>
        /// <param name="item">tha schedule item</param>
        /// <param name="now">time to return next play after it</param>
        /// <returns>next play time</returns>
        public static DateTime? NextPlay(IScheduleItem item, DateTime now)
        {
            var calendar = item.MapItem();
            // Over the seven passes the window grows 2, 4, 8, 16, 32, 64 and then 128 days, so an
            // occurrence further away than 128 days is never found.
            var searchDays = 2;
            for (var i = 1; i < 8; i++)
            {
                var occurrences = calendar.GetOccurrences(new CalDateTime(now)).TakeWhileBefore(new CalDateTime(now.AddDays(searchDays)));
                // Sorting by start puts the earliest occurrence first, which the checks below rely
                // on.
                var occurrencesArray = occurrences.OrderBy(x => x.Period.StartTime).ToArray();
                if (occurrencesArray.Any())
                {
                    var occurrence = occurrencesArray[0];
                    // The first occurrence may not start after now. In that case the second one is
                    // the next start. If the window holds only that first occurrence, the window
                    // is widened until a second one appears.
                    if (occurrence.Period.StartTime.Value > now)
                    {
                        return occurrence.Period.StartTime.Value;
                    }

                    if (occurrencesArray.Length > 1)
                    {
                        occurrence = occurrencesArray[1];
                        return occurrence.Period.StartTime.Value;
                    }
                }
                searchDays *= 2;
            }

            return default(DateTime?);
        }

        /// <summary>
        /// Determines if schedule item should be played by given time
        /// </summary>
        /// <param name="item">the schedule item</param>
        /// <param name="now">given time</param>
        /// <returns>true if item should be played</returns>
        public static bool ShouldPlay(this IScheduleItem item, DateTime now)
        {
            var calendar = item.MapItem();
            // The window ends at now, and an occurrence counts only if its period contains now.
            var occurrences = calendar.GetOccurrences(new CalDateTime(now)).TakeWhileBefore(new CalDateTime(now));
            return occurrences.Any(x => x.Period.Contains(new CalDateTime(now)));
        }

        private static Calendar MapItem(this IScheduleItem item)
        {
            var ev = new CalendarEvent();
            // A one-off event spans the item's full start-to-end range. A recurring event instead
            // lasts from the start time to EndDateTime's time of day on each day it occurs. For
            // example, start 09:00 and end 17:00 on a later day give 09:00–17:00 occurrences that
            // stop at the end value.
            if (item.RecurrenceType == RecurrenceType.Once)
            {
                ev.Start = new CalDateTime(item.StartDateTime);
                ev.End = new CalDateTime(item.EndDateTime);
            }
            else
            {
                // An interval of 0 is rejected here, before it reaches the recurrence pattern.
                if (item.Interval < 1)
                {
                    throw new ArgumentException("Interval can't be less then 1");
                }

                ev.Start = new CalDateTime(item.StartDateTime);
                ev.End = new CalDateTime(item.StartDateTime.ChangeTime(item.EndDateTime.TimeOfDay));
                var recurrencyPattern = new RecurrencePattern(MapRecurrence(item.RecurrenceType), item.Interval)
                {
                    Until = new CalDateTime(item.EndDateTime)
                };
                // Days is applied only to weekly items; other types ignore it.
                if (item.RecurrenceType == RecurrenceType.Weekly)
                {
                    recurrencyPattern.ByDay = new List<WeekDay>(MapDays(item.StartDateTime, item.Days));
                }
                // A zero or negative count leaves the pattern bounded only by Until.
                if (item.Occurrences > 0)
                {
                    recurrencyPattern.Count = item.Occurrences;
                }
                ev.RecurrenceRules = new List<RecurrencePattern> { recurrencyPattern };
            }

            // Deleted occurrences become exception dates, so they drop out of every query.
            if (item.DeletedOccurrences != null && item.DeletedOccurrences.Any())
            {
                foreach (DateTime deletedOccurrence in item.DeletedOccurrences)
                {
                    ev.ExceptionDates.Add(new CalDateTime(deletedOccurrence));
                }
            }

            var calendar = new Calendar();
            calendar.Events.Add(ev);

            return calendar;
        }

        /// <summary>
        /// Once is never passed here because MapItem handles it first, so it falls into the
        /// throwing default.
        /// </summary>
        private static FrequencyType MapRecurrence(RecurrenceType recurrenceType)
        {
            switch (recurrenceType)
            {
                case RecurrenceType.Hourly: return FrequencyType.Hourly;
                case RecurrenceType.Daily: return FrequencyType.Daily;
                case RecurrenceType.Weekly: return FrequencyType.Weekly;
                case RecurrenceType.Monthly: return FrequencyType.Monthly;
                case RecurrenceType.Yearly: return FrequencyType.Yearly;
                default: throw new ArgumentOutOfRangeException(nameof(recurrenceType), $"Not expected value: {recurrenceType}");
            }
        }

        private static WeekDay[] MapDays(DateTime start, byte days)
        {
            var result = new List<WeekDay>();
            // With no bits set, the item repeats on the weekday of its start date.
            if (days == 0)
            {
                result.Add(new WeekDay(start.DayOfWeek));
            }
            else
            {
                for (var i = 0; i < 7; i++)
                {
                    // Bit i maps to DayOfWeek (i+1)%7, where Sunday is 0. Bit 0 is Monday, bit 5
                    // is Saturday and bit 6 is Sunday, so days 65 (bits 0 and 6) gives Monday and
                    // Sunday.
                    if ((days & (1 << i)) > 0)
                    {
                        result.Add(new WeekDay((DayOfWeek)((i + 1) % 7)));
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Unlike NextPlay, this takes the first occurrence as returned, without sorting and
        /// without requiring it to start after now.
        /// </summary>
        public static DateTime? StartPlay(IScheduleItem item, DateTime now)
        {
            var calendar = item.MapItem();
            int searchDays = 2;
            for (var i = 1; i < 8; i++)
            {
                var occurrences = calendar.GetOccurrences(new CalDateTime(now)).TakeWhileBefore(new CalDateTime(now.AddDays(searchDays)));
                var occurrence = occurrences
                    .FirstOrDefault();
                if (occurrence != null)
                {
                    return occurrence.Period.StartTime.Value;
                }

                searchDays *= 2;
            }

            return default(DateTime?);
        }

        public static DateTime? StopPlay(IScheduleItem item, DateTime now)
        {
            var calendar = item.MapItem();
            int searchDays = 2;
            for (var i = 1; i < 8; i++)
            {
                var occurrences = calendar.GetOccurrences(new CalDateTime(now)).TakeWhileBefore(new CalDateTime(now.AddDays(searchDays)));
                var occurrence = occurrences
                    .FirstOrDefault();
                if (occurrence != null)
                {
                    // Same search as StartPlay, but it returns the first occurrence's effective
                    // end rather than its start.
                    return occurrence.Period.EffectiveEndTime.Value;
                }

                searchDays *= 2;
            }

            return default(DateTime?);
        }
    }
}

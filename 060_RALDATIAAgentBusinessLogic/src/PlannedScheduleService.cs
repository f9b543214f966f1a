/*
 * Builds a seven-day plan of what a device will show, returned as PlannedScheduleItem entries
 * ordered by start. GetScheduleExItems expands each schedule item into concrete play spans and
 * then runs a fixed pipeline over one shared list. The pipeline resolves overlaps by priority,
 * fills gaps with screen-saver or no-content entries, cuts spans at midnight, drops entries
 * starting on non-working days, and clips the rest to working hours with a one-minute marker at
 * each day's closing time. Each step edits the list in place, so order matters: splitting by date
 * must come before the later filters, which look only at each entry's start date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;
using GalraNo.Common.Extensions;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations;

namespace RALDATIA.Agent.BusinessLogic
{
    public class PlannedScheduleService: IPlannedScheduleService
    {
        readonly IDeviceInfoProvider _deviceInfoProvider;

        public PlannedScheduleService(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider;
        }

        public PlannedScheduleItem[] GetScheduleExItems(DateTime dateStart = default)
        {
            if (dateStart == default)
            {
                DateTime now = DateTime.Now;
                // Takes today's local date and only relabels it as UTC; the clock value is not
                // converted.
                dateStart = DateTime.SpecifyKind(now.Date, DateTimeKind.Utc);
            }

            // Example: a start of Monday 00:00 gives a window ending the following Monday 00:00.
            var dateEnd = dateStart + TimeSpan.FromDays(7);

            ScheduleItem[] scheduleItems = _deviceInfoProvider.Schedule.ScheduleItems.Where(i => i.EndDateTime >= dateStart && i.StartDateTime <= dateEnd).ToArray();

            var result = new List<PlannedScheduleItem>();

            foreach (var item in scheduleItems)
            {
                DateTime d = dateStart;
                while (d < dateEnd)
                {
                    // If the item is playing at d, the span starts at d; otherwise it starts at
                    // the item's next play time. No further play, or one at or past the window
                    // end, finishes this item.
                    DateTime? start = item.ShouldPlay(d) ? d : ScheduleItemLogic.NextPlay(item, d);

                    if (start == null || start >= dateEnd)
                    {
                        break;
                    }

                    DateTime? stop = ScheduleItemLogic.StopPlay(item, start.Value);

                    if (stop == null)
                    {
                        break;
                    }

                    if (stop > dateEnd)
                    {
                        stop = dateEnd;
                    }

                    // A zero-length span is not emitted, and moving d forward one second keeps the
                    // loop from spinning on the same instant.
                    if (start.Value < stop.Value)
                    {
                        result.Add(new PlannedScheduleItem(item, start.Value, stop.Value));
                        d = stop.Value;
                    }
                    else
                    {
                        d = d.AddSeconds(1);
                    }
                }
            }

            ProcessIntersections(result);
            FillEmptySpaces(result, dateStart, dateEnd);
            SplitItemsByDate(result);

            // Dates are compared against each entry's start only; because entries were already
            // split at midnight, this drops whole days.
            result.RemoveAll(x => _deviceInfoProvider.NonWorkingDays.Any(d => d.Date == x.Start.Date));

            UpdateByWorkingHours(result);

            return result.OrderBy(i => i.Start).ToArray();
        }

        /// <summary>
        /// Compares neighbours in (Start, End) order, and after any change re-sorts and revisits
        /// the same index, so an overlap created by a fix is caught too. On equal priority the
        /// earlier-sorted entry wins.
        /// </summary>
        void ProcessIntersections(List<PlannedScheduleItem> result)
        {
            PlannedScheduleItem[] scheduleItems = SortItems(result);
            for (var i = 0; i < scheduleItems.Length - 1; i++)
            {
                PlannedScheduleItem item1 = scheduleItems[i];
                PlannedScheduleItem item2 = scheduleItems[i + 1];
                // Entry1 strictly contains entry2. Example: 10:00–14:00 at priority 1 around
                // 11:00–12:00 at priority 2 leaves 10:00–11:00, 11:00–12:00 and a new tail
                // 12:00–14:00; with equal priorities the inner entry is removed instead.
                if (item1.End > item2.Start && item1.End > item2.End)
                {
                    if (!(item2.ScheduleItem.Priority > item1.ScheduleItem.Priority))
                    {
                        result.Remove(item2);
                    }
                    else
                    {
                        DateTime item1End = item1.End;
                        item1.End = item2.Start;
                        result.Add(new PlannedScheduleItem(item1.ScheduleItem, item2.End, item1End));
                    }

                    scheduleItems = SortItems(result);
                    // Re-examines index i against the re-sorted array; at i = 0 this gives -1, and
                    // the loop increment returns it to 0.
                    i--;
                }
                else if (item1.End > item2.Start)
                {
                    // Partial overlap, including equal ends: a later entry of lower or equal
                    // priority is pushed to start where the first ends, otherwise the first is cut
                    // back to where the second begins.
                    if (!(item2.ScheduleItem.Priority > item1.ScheduleItem.Priority))
                    {
                        item2.Start = item1.End;
                    }
                    else
                    {
                        item1.End = item2.Start;
                    }

                    scheduleItems = SortItems(result);
                    i--;
                }
            }
        }

        PlannedScheduleItem[] SortItems(List<PlannedScheduleItem> items) => items.OrderBy(x => x.Start).ThenBy(x => x.End).ToArray();

        /// <summary>
        /// Covers every gap in the window with filler, the screen saver's content when one is
        /// configured, otherwise a no-content entry. With no entries at all, a single filler spans
        /// the whole window.
        /// </summary>
        void FillEmptySpaces(List<PlannedScheduleItem> result, DateTime start, DateTime end)
        {
            Func<DateTime, DateTime, PlannedScheduleItem> createNoContentItem = _deviceInfoProvider.Schedule.ScreenSaver != null
                ? CreateScreenSaverItem
                : CreateNoContentItem;
            if (!result.Any())
            {
                result.Add(createNoContentItem.Invoke(start, end));
                return;
            }

            PlannedScheduleItem[] items = result.OrderBy(x => x.Start).ToArray();
            if (start != items.First().Start)
            {
                result.Add(createNoContentItem.Invoke(start, items.First().Start));
            }

            if (end != items.Last().End)
            {
                result.Add(createNoContentItem.Invoke(items.Last().End, end));
            }

            items = result.OrderBy(x => x.Start).ToArray();
            // Re-sorted after the edge fillers so that interior gaps show up between neighbours;
            // entries that touch exactly get no filler.
            for (var i = 0; i < items.Length - 1; i++)
            {
                PlannedScheduleItem item1 = items[i];
                PlannedScheduleItem item2 = items[i + 1];
                if (item1.End < item2.Start)
                {
                    result.Add(createNoContentItem.Invoke(item1.End, item2.Start));
                }
            }
        }

        PlannedScheduleItem CreateNoContentItem(DateTime start, DateTime end) => new (new ScheduleItem { ContentTitle = Localization.NoContentSchedule }, start, end);

        PlannedScheduleItem CreateNonWorkingTimeContentItem(DateTime start) => new (new ScheduleItem { ContentTitle = Localization.NonWorkingTime }, start, start.AddMinutes(1));

        PlannedScheduleItem CreateScreenSaverItem(DateTime start, DateTime end)
        {
            return new PlannedScheduleItem(new ScheduleItem
            {
                ContentTitle = _deviceInfoProvider.Schedule.ScreenSaver.ContentTitle,
                ContentThumbnailUrl = _deviceInfoProvider.Schedule.ScreenSaver.ContentThumbnailUrl,
                ContentType = _deviceInfoProvider.Schedule.ScreenSaver.ContentType,
                ContentId = _deviceInfoProvider.Schedule.ScreenSaver.ContentId
            }, start, end);
        }

        /// <summary>
        /// Cuts each entry that crosses midnight into per-day pieces. Walking backwards lets pieces
        /// be appended and the original removed without shifting indices still to be visited.
        /// Example: Mon 22:00–Wed 03:00 becomes Mon 22:00–Tue 00:00, Tue 00:00–Wed 00:00 and Wed
        /// 00:00–03:00.
        /// </summary>
        void SplitItemsByDate(List<PlannedScheduleItem> result)
        {
            for (int i = result.Count - 1; i >= 0; i--)
            {
                PlannedScheduleItem item = result[i];
                if (item.Start.Date != item.End.Date)
                {
                    DateTime start = item.Start;
                    while (start < item.End.Date)
                    {
                        DateTime end = start.Date.AddDays(1);
                        result.Add(new PlannedScheduleItem(item.ScheduleItem, start, end));
                        start = end;
                    }

                    // An entry ending exactly at midnight is already reached by the loop, so no
                    // empty final piece is added.
                    if (start != item.End)
                    {
                        result.Add(new PlannedScheduleItem(item.ScheduleItem, start, item.End));
                    }

                    result.Remove(item);
                }
            }
        }

        /// <summary>
        /// Clips each entry to the first working-time rule for its start day: a rule for all days,
        /// or one whose day value minus one equals DayOfWeekFromMonday. Entries with no matching
        /// rule stay as they are, entries left empty are removed, and afterwards a closing-time
        /// marker is added for each remaining day.
        /// </summary>
        void UpdateByWorkingHours(List<PlannedScheduleItem> result)
        {
            for (int i = result.Count - 1; i >= 0; i--)
            {
                PlannedScheduleItem item = result[i];
                DeviceWorkingTime workingTime = _deviceInfoProvider.WorkingTimes.FirstOrDefault(x =>
                    x.Day == WorkingTimeDay.All || (int)x.Day - 1 == item.Start.DayOfWeekFromMonday());

                if (workingTime == null)
                {
                    continue;
                }

                if (item.Start.TimeOfDay < workingTime.From)
                {
                    item.Start = item.Start.ChangeTime(workingTime.From);
                }

                if (item.End.TimeOfDay > workingTime.To)
                {
                    item.End = item.End.ChangeTime(workingTime.To);
                }

                var min0Time = new TimeSpan(0);
                // An entry ending at midnight has time of day zero, so the clamp above misses it;
                // its end is instead rebuilt from the start via ChangeTime with the closing time.
                if (item.End.TimeOfDay == min0Time && workingTime.To != min0Time)
                {
                    item.End = item.Start.ChangeTime(workingTime.To);
                }

                if (item.Start >= item.End)
                {
                    result.Remove(item);
                }
            }

            DateTime[] days = result.Select(x => x.Start.Date).Distinct().ToArray();
            foreach (DateTime date in days)
            {
                DeviceWorkingTime workingTime = _deviceInfoProvider.WorkingTimes.FirstOrDefault(x => x.Day == WorkingTimeDay.All || (int)x.Day - 1 == date.DayOfWeekFromMonday());
                // A rule whose closing time is zero gets no marker.
                if (workingTime != null && workingTime.To != TimeSpan.Zero)
                {
                    result.Add(CreateNonWorkingTimeContentItem(date.ChangeTime(workingTime.To)));
                }
            }
        }
    }
}

using System;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared
{
    /// <summary>
    /// A schedule item placed at one concrete time span.
    /// </summary>
    public class PlannedScheduleItem
    {
        public PlannedScheduleItem(ScheduleItem scheduleItem, DateTime start, DateTime end)
        {
            ScheduleItem = scheduleItem;
            Start = start;
            End = end;
        }

        public ScheduleItem ScheduleItem { get; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}

/*
 * Holds schedule items and a screen saver. The constructor sets an empty array, so ScheduleItems
 * is not null until something reassigns it.
 */
using GalraNo.ScheduleManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Models
{
    public class Schedule
    {
        public Schedule()
        {
            ScheduleItems = new ScheduleItem[0];
        }

        public ScheduleItem[] ScheduleItems { get; set; }

        public PublishedScreenSaverDto ScreenSaver { get; set; }
    }
}

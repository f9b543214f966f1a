/*
 * Schedule summary extended with its screen saver and a priority-content flag.
 */
namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ScheduleWithScreenSaverDto : ScheduleDto
    {
        public ScreenSaverDto ScreenSaver { get; set; }

        public bool PlaysPriorityContent { get; set; }
    }
}

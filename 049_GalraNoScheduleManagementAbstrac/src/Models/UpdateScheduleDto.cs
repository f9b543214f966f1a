/*
 * Schedule update payload: a name, screen saver settings and an array of item models.
 */
namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class UpdateScheduleDto
    {
        public string Name { get; set; }

        public ScreenSaverModel ScreenSaver { get; set; }

        public ScheduleItemModel[] ScheduleItems { get; set; }
    }
}

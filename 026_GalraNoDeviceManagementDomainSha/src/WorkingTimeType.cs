/*
 * Working time modes are numbered from 1, so 0 matches no member.
 */
namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    public enum WorkingTimeType
    {
        Always = 1,
        ForAllDays,
        ForEachDay,
        AccordingToSchedule
    }
}

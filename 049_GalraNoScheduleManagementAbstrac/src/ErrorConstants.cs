/*
 * Holds schedule-management error codes; each enum member carries its code and message through
 * ErrorCode.
 */
using GalraNo.Common.Models.Errors;

namespace GalraNo.ScheduleManagement.Abstractions
{
    public static class ErrorConstants
    {
        public enum Values
        {
            [ErrorCode("SM0001", "Priority content is playing.")]
            PriorityContentIsPlaying = 0
        }
    }
}

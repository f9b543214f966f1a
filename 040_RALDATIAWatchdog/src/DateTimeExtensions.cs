/*
 * Drops the sub-second part of a TimeSpan, so 1.02:03:04.567 becomes 1.02:03:04.
 */
namespace RALDATIA.Watchdog
{
    public static class DateTimeExtensions
    {
        public static TimeSpan TruncateMilliseconds(this TimeSpan time)
        {
            return new TimeSpan(time.Days, time.Hours, time.Minutes, time.Seconds);
        }
    }
}

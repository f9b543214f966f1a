/*
 * Extension methods for DateTime that renumber the weekday so Monday is 0, replace or truncate the
 * time of day, step to the next week start, build month bounds and read a culture's week number.
 * The three truncation shortcuts all call Truncate, which subtracts the remainder of the tick
 * count. The month bounds are stamped UTC whatever the input's Kind.
 */
using System.Globalization;

namespace GalraNo.Common.Extensions
{
    public static class DateTimeExtensions
    {
        public static int DayOfWeekFromMonday(this DateTime now)
        {
            // DayOfWeek puts Sunday at 0, so adding 6 before taking the remainder shifts Monday to
            // 0 and Sunday to 6; Wednesday (3) gives 9 % 7 = 2.
            return ((int)now.DayOfWeek + 6) % 7;
        }

        public static DateTime ChangeTime(this DateTime date, TimeSpan time)
        {
            // Only the Hours, Minutes and Seconds components of time are used, so its Days and
            // sub-second parts are dropped, and the date keeps its Kind.
            return new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds, date.Kind);
        }

        public static DateTime TruncateMilliseconds(this DateTime dateTime)
        {
            return Truncate(dateTime, TimeSpan.FromSeconds(1));
        }

        public static DateTime TruncateSeconds(this DateTime dateTime)
        {
            return Truncate(dateTime, TimeSpan.FromMinutes(1));
        }

        public static DateTime TruncateMinutes(this DateTime dateTime)
        {
            return Truncate(dateTime, TimeSpan.FromHours(1));
        }

        public static DateTime Truncate(this DateTime dateTime, TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero) return dateTime;
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue) return dateTime; // do not modify "guard" values

            // Subtracting the remainder floors the value to a whole multiple of the span; with one
            // hour, 10:37:42 becomes 10:00:00.
            return dateTime.AddTicks(-(dateTime.Ticks % timeSpan.Ticks));
        }

        public static DateTime GetFirstDayOfNextWeek(this DateTime date, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            // Adding 7 keeps the difference non-negative before the remainder; for a Friday (5)
            // and Monday (1), (1 - 5 + 7) % 7 = 3 days ahead.
            int diff = (startOfWeek - date.DayOfWeek + 7) % 7;

            // if today is "monday" then next first day of week will be next monday and not today
            // e.g. 13/07/2020 is Monday - next is 20/07/2020
            diff = diff == 0 ? 7 : diff;

            // AddDays leaves the time of day unchanged, so the result is not moved to midnight.
            var dateResult = date.AddDays(diff);

            return dateResult;
        }

        public static DateTime FirstDayOfMonth(this DateTime dateTime)
        {
            // The input's Kind is ignored, and the result is midnight on day 1 marked UTC.
            return new DateTime(
                dateTime.Year,
                dateTime.Month,
                1,
                0,
                0,
                0,
                DateTimeKind.Utc);
        }

        public static DateTime LastDayOfMonth(this DateTime dateTime)
        {
            // DaysInMonth accounts for leap years, and the end stops at 23:59:59 with no fraction,
            // so a time inside that last second falls after it.
            return new DateTime(
                        dateTime.Year,
                        dateTime.Month,
                        DateTime.DaysInMonth(dateTime.Year, dateTime.Month),
                        23,
                        59,
                        59,
                        DateTimeKind.Utc);
        }

        public static int GetNumberOfTheWeek(this DateTime dateTime, string cultureName)
        {
            // The week rule and first weekday come from the named culture, so one date can get
            // different week numbers in different cultures, and an unknown name makes the
            // constructor throw.
            var ciCurr = new CultureInfo(cultureName);
            var calendar = ciCurr.Calendar;
            var week = calendar.GetWeekOfYear(dateTime, ciCurr.DateTimeFormat.CalendarWeekRule, ciCurr.DateTimeFormat.FirstDayOfWeek);
            return week;
        }
    }
}

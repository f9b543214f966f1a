/*
 * Parses six-character YYMMDD MRZ dates into DateTime values and picks the century from the
 * current UTC year. ParseMrzDate logs the problem and returns null when the input is empty, has
 * the wrong length or has a non-numeric part. TryParseMrzDate wraps it and also turns any
 * exception, such as an invalid month or day rejected by the DateTime constructor, into a logged
 * null.
 */
using NLog;
namespace RALDATIA.Devices.Common.Helpers;
public class MrzHelper
{
    public static DateTime? TryParseMrzDate(string dateString, bool dateInPast, string fieldName)
    {
        try
        {
            return ParseMrzDate(dateString, dateInPast, fieldName);
        }
        catch (Exception e)
        {
            GetLogger().Error(e, $"Cannot parse field '{fieldName}' with value '{dateString}' as a date. Message: " + e.Message);
            // The default of DateTime? is null.
            return default;
        }
    }

    public static DateTime? ParseMrzDate(string dateString, bool dateInPast, string fieldName)
    {
        if (string.IsNullOrEmpty(dateString))
        {
            GetLogger().Error("Cannot parse field '" + fieldName + "' as a MRZ date. Value is Empty");
            return default;
        }
        if (dateString.Length != 6)
        {
            GetLogger().Error($"Cannot parse field '{fieldName}' with value '{dateString}' as a date. Length is not equal to 6");
            return default;
        }

        var yearStr = dateString.Substring(0, 2);

        if (!int.TryParse(yearStr, out var yearInt))
        {
            GetLogger().Error($"Cannot parse field '{fieldName}' with year part '{yearStr}' as an integer.");
            return default(DateTime?);
        }
        var monthStr = dateString.Substring(2, 2);

        if (!int.TryParse(monthStr, out var monthInt))
        {
            GetLogger().Error($"Cannot parse field '{fieldName}' with month part '{monthStr}' as an integer.");
            return default(DateTime?);
        }
        var dayStr = dateString.Substring(4, 2);

        if (!int.TryParse(dayStr, out var dayInt))
        {
            GetLogger().Error($"Cannot parse field '{fieldName}' with day part '{dayStr}' as an integer.");
            return default(DateTime?);
        }
        // For example, in 2024 this is 24.
        var twoDigitCurrentYear = DateTime.UtcNow.Year % 100;

        if (dateInPast)
        {
            // Two-digit years below the current one fall in the 2000s and the rest in the 1900s.
            // In 2024, "230115" gives 2023-01-15, while "240115" and "850115" give 1924 and 1985.
            return new DateTime(
                yearInt < twoDigitCurrentYear ? 2000 + yearInt : 1900 + yearInt,
                monthInt,
                dayInt);
        }
        // Years up to 49 past the current one count as the 2000s. In 2024 any value below 74 does,
        // so "301231" gives 2030-12-31 and "800101" gives 1980-01-01.
        return new DateTime(
            yearInt < twoDigitCurrentYear + 50 ? 2000 + yearInt : 1900 + yearInt,
            monthInt,
            dayInt);
    }

    private static Logger GetLogger()
    {
        return LogManager.GetCurrentClassLogger();
    }
}

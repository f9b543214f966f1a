using System.Globalization;

namespace RALDATIA.Common.Extensions;

/// <summary>
/// Dates as the agent's screens and logs show them, in the UI culture.
/// </summary>
public static class DateTimeExtensions
{
	/// <summary>
	/// Short date, e.g. "31.12.2025" or "12/31/2025".
	/// </summary>
	public static string ToDateString(this DateTime dateTime)
	{
		return dateTime.ToString("d", CultureInfo.CurrentUICulture);
	}

	/// <summary>
	/// Heading of a day in the content history, e.g. "Wednesday, 31 December 2025".
	/// </summary>
	public static string ToDateHistoryString(this DateTime dateTime)
	{
		return dateTime.ToString("D", CultureInfo.CurrentUICulture);
	}

	/// <summary>
	/// Time stamp with milliseconds, e.g. "2025-12-31 23:59:59.123".
	/// </summary>
	public static string ToDateTimeMsString(this DateTime dateTime)
	{
		return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
	}
}

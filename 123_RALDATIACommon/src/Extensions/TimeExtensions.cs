namespace RALDATIA.Common.Extensions;

public static class TimeExtensions
{
	/// <summary>
	/// Milliseconds as a TimeSpan.
	/// </summary>
	public static TimeSpan FromMilliseconds(this int milliseconds)
	{
		return TimeSpan.FromMilliseconds(milliseconds);
	}
}

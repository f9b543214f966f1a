namespace RALDATIA.Common.Extensions;

public static class TaskExtensions
{
	/// <summary>
	/// Waits the given time; cancellation ends the wait early without throwing.
	/// </summary>
	public static async Task DelayWithTry(this TimeSpan delay, CancellationToken cancellationToken)
	{
		try
		{
			await Task.Delay(delay, cancellationToken);
		}
		catch (TaskCanceledException)
		{
		}
	}

	/// <summary>
	/// Waits the given milliseconds; cancellation ends the wait early without throwing.
	/// </summary>
	public static Task DelayWithTry(this int milliseconds, CancellationToken cancellationToken)
	{
		return TimeSpan.FromMilliseconds(Math.Max(milliseconds, 0)).DelayWithTry(cancellationToken);
	}
}

namespace RALDATIA.Common;

/// <summary>
/// Names of the product's own files.
/// </summary>
public static class InternalConstants
{
	/// <summary>
	/// The watchdog program (040 builds evberia.watchdog).
	/// </summary>
	public const string ApplicationWatchdogExeName = "evberia.watchdog.exe";
}

namespace RALDATIA.Common;

public static partial class AutoRunHelper
{
	/// <summary>
	/// The system can be restarted from here: Windows with its shutdown program in place.
	/// </summary>
	public static bool IsRebootAvailable()
	{
		return OperatingSystem.IsWindows() && File.Exists(Path.Combine(Environment.SystemDirectory, "shutdown.exe"));
	}
}

using RALDATIA.Autorun;

namespace RALDATIA.Common;

/// <summary>
/// Autorun of the player and the watchdog. The log-on tasks themselves are kept by
/// <see cref="AutorunTasks"/> (Windows Task Scheduler).
/// </summary>
public static partial class AutoRunHelper
{
	/// <summary>
	/// Starts the player through its log-on task; false when the task does not exist.
	/// </summary>
	public static bool RunPlayer()
	{
		return AutorunTasks.RunPlayer();
	}
}

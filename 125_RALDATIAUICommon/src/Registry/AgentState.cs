namespace RALDATIA.UI.Common;

/// <summary>
/// Run state that the player and the watchdog write to the registry for each other.
/// NotRunning is also what a missing or unreadable value reads as.
/// </summary>
public enum AgentState
{
	NotRunning,
	Starting,
	Healthy,
	Unhealthy,
	Stopped,
	NotActivated,

	// The player writes On while it runs and CleanStopped when it was closed on purpose.
	On = Healthy,
	CleanStopped = Stopped,
}

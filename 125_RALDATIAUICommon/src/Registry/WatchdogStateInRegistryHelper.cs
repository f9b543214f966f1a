using System;
using System.Globalization;

namespace RALDATIA.UI.Common;

/// <summary>
/// The watchdog's heartbeat: its state, when it was written (UTC) and how long until the next one.
/// </summary>
public static class WatchdogStateInRegistryHelper
{
	private const string Area = "watchdog";

	public static void SetState(AgentState state, TimeSpan checkInterval)
	{
		RegistryStore.Write(Area, "State", state.ToString());
		RegistryStore.Write(Area, "LastCheck", DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture));
		RegistryStore.Write(Area, "Interval", checkInterval.ToString("c", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Without a heartbeat the last check reads as DateTime.MinValue and the interval as zero.
	/// </summary>
	public static AgentState GetState(out DateTime lastCheckTime, out TimeSpan checkInterval)
	{
		lastCheckTime = DateTime.TryParse(RegistryStore.Read(Area, "LastCheck"), CultureInfo.InvariantCulture,
			DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var time) ? time : DateTime.MinValue;
		checkInterval = TimeSpan.TryParse(RegistryStore.Read(Area, "Interval"), CultureInfo.InvariantCulture, out var interval)
			? interval : TimeSpan.Zero;
		return RegistryStore.ReadEnum(Area, "State", AgentState.NotRunning);
	}
}

using System;
using System.Globalization;

namespace RALDATIA.UI.Common;

/// <summary>
/// Marks a running player update (the installer package and the time it may run until), so the
/// watchdog neither checks nor restarts the player meanwhile. A mark past its time counts as no update.
/// </summary>
public static class UpdateInProgressRegistryHelper
{
	private const string Area = "update";

	/// <summary>
	/// Longest an update may keep the mark when the settings give no other value.
	/// </summary>
	public static readonly TimeSpan MaxDuration = TimeSpan.FromMinutes(30);

	public static void Begin(string version, string packagePath, TimeSpan maxDuration)
	{
		RegistryStore.Write(Area, "Version", version);
		RegistryStore.Write(Area, "PackagePath", packagePath);
		RegistryStore.Write(Area, "Until", DateTime.UtcNow.Add(maxDuration).ToString("O", CultureInfo.InvariantCulture));
	}

	public static void End()
	{
		RegistryStore.Write(Area, "Version", null);
		RegistryStore.Write(Area, "PackagePath", null);
		RegistryStore.Write(Area, "Until", null);
	}

	public static bool IsUpdateInProgress()
	{
		return IsUpdateInProgress(out _);
	}

	/// <summary>
	/// updateUntil is in UTC.
	/// </summary>
	public static bool IsUpdateInProgress(out DateTime updateUntil)
	{
		updateUntil = DateTime.TryParse(RegistryStore.Read(Area, "Until"), CultureInfo.InvariantCulture,
			DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var until) ? until : DateTime.MinValue;
		return updateUntil > DateTime.UtcNow;
	}

	/// <summary>
	/// True when the marked update installs this version (the player restarted by the installer).
	/// </summary>
	public static bool IsTargetVersion(string version)
	{
		return !string.IsNullOrEmpty(version) && RegistryStore.Read(Area, "Version") == version;
	}

	/// <summary>
	/// Clears the mark once the version it installs is the one running.
	/// </summary>
	public static void EndIfCompleted(string runningVersion)
	{
		if (IsTargetVersion(runningVersion))
			End();
	}

	/// <summary>
	/// The installer package of the running update, or null.
	/// </summary>
	public static string GetPackagePath()
	{
		return IsUpdateInProgress() ? RegistryStore.Read(Area, "PackagePath") : null;
	}
}

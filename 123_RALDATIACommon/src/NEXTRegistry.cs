using Microsoft.Win32;

namespace RALDATIA.Common;

/// <summary>
/// The product's keys under HKEY_CURRENT_USER\Software\evberia (the watchdog's key holds its
/// SetupPath). Off Windows, or where the key is missing, the key reads as absent.
/// </summary>
public static class NEXTRegistry
{
	private const string WatchdogKeyPath = @"Software\evberia\watchdog";

	public static bool WatchdogKeyExists
	{
		get
		{
			using var key = WatchdogSettingsR;
			return key != null;
		}
	}

	/// <summary>
	/// The watchdog's key opened for reading; null when it does not exist. The caller disposes it.
	/// </summary>
	public static RegistryKey WatchdogSettingsR
	{
		get
		{
			if (!OperatingSystem.IsWindows())
				return null;
			return Registry.CurrentUser.OpenSubKey(WatchdogKeyPath, false);
		}
	}
}

using System;
using Microsoft.Win32;
using NLog;

namespace RALDATIA.UI.Common;

/// <summary>
/// Values under HKEY_CURRENT_USER\Software\evberia\&lt;area&gt;, shared by the player and the watchdog
/// (both run as the logged-on user). Where the registry can't be read (or does not exist, as off
/// Windows) a read gives null and a write is only logged.
/// </summary>
internal static class RegistryStore
{
	private const string RootKey = @"Software\evberia\";
	private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

	public static string Read(string area, string name)
	{
		try
		{
			using var key = Registry.CurrentUser.OpenSubKey(RootKey + area);
			return key?.GetValue(name)?.ToString();
		}
		catch (Exception e)
		{
			_logger.Trace($"Registry read {area}\\{name} failed. Message: {e.Message}");
			return null;
		}
	}

	public static void Write(string area, string name, string value)
	{
		try
		{
			using var key = Registry.CurrentUser.CreateSubKey(RootKey + area);
			if (value == null)
				key.DeleteValue(name, false);
			else
				key.SetValue(name, value);
		}
		catch (Exception e)
		{
			_logger.Trace($"Registry write {area}\\{name} failed. Message: {e.Message}");
		}
	}

	public static T ReadEnum<T>(string area, string name, T defaultValue) where T : struct
	{
		return Enum.TryParse(Read(area, name), out T value) ? value : defaultValue;
	}
}

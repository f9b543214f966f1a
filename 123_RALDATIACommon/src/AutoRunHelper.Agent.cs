using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;
using NLog;
using RALDATIA.Autorun;

namespace RALDATIA.Common;

/// <summary>
/// The agent's part of autorun: its log-on tasks (kept by <see cref="AutorunTasks"/>), Windows
/// auto log-on (Winlogon registry values) and kiosk mode (the player as the account's shell).
/// </summary>
public static partial class AutoRunHelper
{
	private const string WinlogonKeyPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";

	private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

	/// <summary>
	/// The running player; the watchdog is the file beside it.
	/// </summary>
	private static string PlayerExePath => Environment.ProcessPath;

	private static string WatchdogExePath
	{
		get
		{
			var path = Path.Combine(AppContext.BaseDirectory, InternalConstants.ApplicationWatchdogExeName);
			return File.Exists(path) ? path : null;
		}
	}

	public static bool IsAutoRunEnabled()
	{
		return AutorunTasks.IsAutoRunEnabled();
	}

	public static void SetAutoRun(bool enabled)
	{
		AutorunTasks.CreateOrUpdate(PlayerExePath, WatchdogExePath, enabled, x => Logger.Info(x));
	}

	public static void RunWatchdog()
	{
		AutorunTasks.RunWatchdog();
	}

	/// <summary>
	/// Brings tasks made by an older version up to date; creates none.
	/// </summary>
	public static void UpdateTasksIfNecessary()
	{
		AutorunTasks.UpdateIfNecessary(PlayerExePath, WatchdogExePath, x => Logger.Info(x));
	}

	/// <summary>
	/// Auto log-on as Windows keeps it; all empty/false when it cannot be read.
	/// </summary>
	public static (bool AutoLogonStatus, string AutoLogonDomainName, string AutoLogonUserName, string AutoLogonPassword) GetAutoLogonInfo()
	{
		try
		{
			using var key = Registry.LocalMachine.OpenSubKey(WinlogonKeyPath);
			var userName = key?.GetValue("DefaultUserName") as string;
			var enabled = key?.GetValue("AutoAdminLogon") as string == "1" && !string.IsNullOrEmpty(userName);
			return (enabled, key?.GetValue("DefaultDomainName") as string, userName, key?.GetValue("DefaultPassword") as string);
		}
		catch (Exception e)
		{
			Logger.Warn(e, "Cannot read auto logon settings.");
			return (false, null, null, null);
		}
	}

	/// <summary>
	/// True when Windows logs on by itself, whoever switched it on.
	/// </summary>
	public static bool IsAutoLogonEnabledByUsOrWindows()
	{
		try
		{
			using var key = Registry.LocalMachine.OpenSubKey(WinlogonKeyPath);
			return key?.GetValue("AutoAdminLogon") as string == "1";
		}
		catch (Exception e)
		{
			Logger.Warn(e, "Cannot read auto logon settings.");
			return false;
		}
	}

	/// <summary>
	/// Writes (or clears) the Winlogon auto log-on values; needs administrator rights. False when
	/// they could not be written. performAsCurrentUser tells a change made at this screen from one
	/// ordered by the platform.
	/// </summary>
	public static bool SetAutoLogon(bool enabled, string domainName, string userName, string password, bool performAsCurrentUser)
	{
		try
		{
			using var key = Registry.LocalMachine.CreateSubKey(WinlogonKeyPath, true);
			if (enabled)
			{
				key.SetValue("AutoAdminLogon", "1");
				key.SetValue("DefaultUserName", userName ?? string.Empty);
				key.SetValue("DefaultDomainName", domainName ?? string.Empty);
				key.SetValue("DefaultPassword", password ?? string.Empty);
			}
			else
			{
				key.SetValue("AutoAdminLogon", "0");
				key.DeleteValue("DefaultPassword", false);
			}

			return true;
		}
		catch (Exception e)
		{
			Logger.Error(e, $"Cannot {(enabled ? "enable" : "disable")} auto logon ({(performAsCurrentUser ? "by the user" : "by the platform")}).");
			return false;
		}
	}

	/// <summary>
	/// Kiosk mode makes the player the Windows shell of the account (the current one when userName
	/// is empty); switching it off gives the account the normal shell back. False when the account's
	/// registry cannot be written (e.g. the account is not logged on).
	/// </summary>
	public static Task<bool> ConfigureAppKioskMode(bool enable, string userName, string domainName, bool performAsCurrentUser)
	{
		try
		{
			RegistryKey userRoot;
			if (string.IsNullOrEmpty(userName))
			{
				userRoot = Registry.CurrentUser;
			}
			else
			{
				var account = string.IsNullOrEmpty(domainName) ? userName : domainName + "\\" + userName;
				var sid = new NTAccount(account).Translate(typeof(SecurityIdentifier)).Value;
				userRoot = Registry.Users.OpenSubKey(sid, true);
			}

			if (userRoot == null)
			{
				Logger.Warn($"Registry of account '{userName}' is not loaded, kiosk mode not changed.");
				return Task.FromResult(false);
			}

			using (var key = userRoot.CreateSubKey(WinlogonKeyPath, true))
			{
				if (enable)
					key.SetValue("Shell", PlayerExePath);
				else
					key.DeleteValue("Shell", false);
			}

			return Task.FromResult(true);
		}
		catch (Exception e)
		{
			Logger.Error(e, $"Cannot {(enable ? "enable" : "disable")} kiosk mode ({(performAsCurrentUser ? "by the user" : "by the platform")}).");
			return Task.FromResult(false);
		}
	}

	/// <summary>
	/// Restarts the operating system now.
	/// </summary>
	public static void Restart()
	{
		Process.Start(new ProcessStartInfo("shutdown", "/r /t 0") { CreateNoWindow = true, UseShellExecute = false });
	}
}

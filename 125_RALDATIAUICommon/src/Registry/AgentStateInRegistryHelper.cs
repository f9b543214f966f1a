using System;

namespace RALDATIA.UI.Common;

/// <summary>
/// The player's run state, its web server address and its program path, as the player writes them
/// for the watchdog.
/// </summary>
public static class AgentStateInRegistryHelper
{
	private const string Area = "player";

	public static AgentState GetState()
	{
		return RegistryStore.ReadEnum(Area, "State", AgentState.NotRunning);
	}

	public static void SetState(AgentState state)
	{
		RegistryStore.Write(Area, "State", state.ToString());
	}

	/// <summary>
	/// Base address of the player's web server, e.g. "http://localhost:8000"; null when not written.
	/// </summary>
	public static string GetAgentWebServerUrl()
	{
		return RegistryStore.Read(Area, "WebServerUrl");
	}

	public static void SetAgentWebServerUrl(string url)
	{
		RegistryStore.Write(Area, "WebServerUrl", url?.TrimEnd('/'));
	}

	public static void SetAgentPath()
	{
		RegistryStore.Write(Area, "Path", Environment.ProcessPath);
	}
}

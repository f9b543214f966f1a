namespace RALDATIA.Agent.Shared.Interfaces;

/// <summary>
/// Start of the agent with Windows (115 AutoRunService); no caller uses a member of it.
/// </summary>
public interface IAutoRunService
{
}

namespace RALDATIA.Agent.Shared.Enums;

/// <summary>
/// The kinds of installable packages.
/// </summary>
public enum PackageType
{
    Agent,
    Renderer,
    Plugins,

    // Name the agent's update service uses for its own package.
    Player = Agent
}

/// <summary>
/// Identifies which caller opened the keyboard, so that Close targets the same caller.
/// </summary>
public enum KeyboardCallerType
{
    General,
    CheckIn
}

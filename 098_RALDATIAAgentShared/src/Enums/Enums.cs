namespace RALDATIA.Agent.Shared.Enums;

/// <summary>
/// The kinds of installable packages.
/// </summary>
public enum PackageType
{
    Agent,
    Renderer,
    Plugins
}

/// <summary>
/// Identifies which caller opened the keyboard, so that Close targets the same caller.
/// </summary>
public enum KeyboardCallerType
{
    General,
    CheckIn
}

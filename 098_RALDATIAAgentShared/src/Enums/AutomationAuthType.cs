namespace RALDATIA.Agent.Shared.Enums;

public enum AutomationAuthType
{
    /// <summary>
    /// Lists the supported automation auth types.
    /// </summary>
    OAuth2,
}

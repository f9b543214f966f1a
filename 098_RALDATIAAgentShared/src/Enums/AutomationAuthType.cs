namespace RALDATIA.Agent.Shared.Enums;

public enum AutomationAuthType
{
    /// <summary>
    /// Lists the supported automation auth types.
    /// </summary>
    OAuth2,
    // the name 115 uses: Microsoft's sign-in page is the OAuth2 authorization page
    MSAuthPage = OAuth2,
}

/*
 * Decides from the current page URL whether automation may start or end. A URL counts as on the
 * Microsoft sign-in host when it contains that host name, compared case-insensitively. Starting
 * requires being on that host and ending requires being off it. Both methods return false for a
 * null or empty URL, and any auth type other than MSAuthPage throws.
 */
using System;
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Services.Automation;

public static class AutomationHelper
{
    private const string MsAuthPageUrl = "login.microsoftonline.com";

    public static bool CanStartAutomation(AutomationAuthType automationAuthType, string currentPageUrl)
    {
        return automationAuthType switch
        {
            AutomationAuthType.MSAuthPage => !string.IsNullOrEmpty(currentPageUrl) && currentPageUrl.Contains(MsAuthPageUrl, StringComparison.OrdinalIgnoreCase),

            _ => throw new ArgumentOutOfRangeException(nameof(automationAuthType), automationAuthType, null)
        };
    }

    public static bool CanEndAutomation(AutomationAuthType automationAuthType, string currentPageUrl)
    {
        return automationAuthType switch
        {
            AutomationAuthType.MSAuthPage => !string.IsNullOrEmpty(currentPageUrl) && !currentPageUrl.Contains(MsAuthPageUrl, StringComparison.OrdinalIgnoreCase),

            _ => throw new ArgumentOutOfRangeException(nameof(automationAuthType), automationAuthType, null)
        };
    }
}

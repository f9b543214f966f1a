/*
 * Holds the fallback value that GetAgentSecureKey returns when no agent secure key is configured.
 */
namespace GalraNo.Common.Configuration.Extensions
{
    public class Constants
    {
        public const string AgentDefaultKey = "AGENT_DEFAULT_KEY_PLACEHOLDER_VALUE0";
    }
}

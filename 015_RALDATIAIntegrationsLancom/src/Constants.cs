/*
 * Holds the name used as the token type for API requests.
 */
namespace RALDATIA.Integrations.Lancom;

public static class Constants
{
    public const string ApiKeyName = "LMC-API-KEY";
}

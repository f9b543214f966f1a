/*
 * Credential kinds numbered from zero, with value 4 left unused.
 */
namespace GalraNo.CredentialsManagement.Domain.Shared.Enums;

public enum CredentialType
{
    SharepointDeprecated,

    TeamsDeprecated,

    GraphApiDeprecated,

    If6040,

    UserPasswordPair = 5,

    MsGraphApi,
}

/*
 * Credential states with fixed values; the default zero means NotAuthenticated.
 */
namespace GalraNo.CredentialsManagement.Domain.Shared.Enums
{
    public enum CredentialsStatus
    {
        NotAuthenticated = 0,
        Ready = 1,
        Expiring = 2,
        Expired = 3,
    }
}

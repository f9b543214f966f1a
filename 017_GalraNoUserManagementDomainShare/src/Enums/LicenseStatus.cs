/*
 * License states, numbered 0 to 2 from Active through Expired.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum LicenseStatus
    {
        Active,
        Expiring,
        Expired
    }
}

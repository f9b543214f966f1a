/*
 * License kinds, numbered 0 and 1, the same values these names have in InternalLicenseType.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum LicenseType
    {
        Sense,
        View
    }
}

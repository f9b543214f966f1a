/*
 * Company license categories, numbered from zero, so Demo is the default.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum CompanyLicenseType
    {
        Demo,
        Client,
        Internal,
        Trial
    }
}

/*
 * GetUsers is implicitly zero, so it is also the default value.
 */
namespace GalraNo.CredentialsManagement.Domain.Shared.Enums
{
    public enum CheckPermission
    {
        GetUsers,
        ReadCalendar
    }
}

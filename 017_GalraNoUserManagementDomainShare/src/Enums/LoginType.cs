/*
 * Login methods with explicit values, where Default is the zero-initialized value.
 */
namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    public enum LoginType
    {
        Default = 0,
        Email = 1,
        UserName = 2
    }
}

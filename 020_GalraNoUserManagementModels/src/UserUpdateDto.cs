/*
 * Adds a nullable MfaEmailEnabled to the base user fields, so the setting can be left unset as
 * null.
 */
namespace GalraNo.UserManagement.Models;

public class UserUpdateDto : BaseUserDto
{
    public bool? MfaEmailEnabled { get; set; }
}

/*
 * Joins first and last name with a single space, the same format UserDto.FullName uses.
 */
namespace GalraNo.UserManagement.Models.Extensions;

public static class UserNameDtoExtensions
{
    public static string GetFullName(this UserNameDto userDto)
    {
        return $"{userDto.FirstName} {userDto.LastName}";
    }
}

namespace GalraNo.UserManagement.Models;

/// <summary>
/// User id with first and last name and e-mail (see UserNameDtoExtensions.GetFullName).
/// </summary>
public sealed class UserNameDto
{
    public Guid Id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }
}

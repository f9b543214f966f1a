/*
 * Describes a user in full: identity, company, language, direct and group roles, per-location
 * roles, group membership, phone number and email MFA setting. FullName has no setter and is
 * computed from FirstName and LastName on each read, so it is never stored on its own.
 */
namespace GalraNo.UserManagement.Models;

public class UserDto
{
    public Guid Id { get; set; }
    public string Email { get; set; }
    public string Username { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string FullName => FirstName + " " + LastName;
    public CompanyDto Company { get; set; }
    public string ExternalId { get; set; }
    public bool External { get; set; }
    public string Language { get; set; }
    public string Description { get; set; }
    public RoleBaseDto[] Roles { get; set; }
    public UserLocationRolesDetailsDto[] LocationRoles { get; set; }
    public UserGroupBaseDto[] Groups { get; set; }
    public RoleBaseDto[] GroupsRoles { get; set; }
    public UserLocationRolesDetailsDto[] GroupsLocationRoles { get; set; }
    public string PhoneNumber { get; set; }
    public bool MfaEmailEnabled { get; set; }
}

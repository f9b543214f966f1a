/*
 * Describes one user row for lists, with company name, direct and group location roles, lock and
 * external flags and LastUsedAt. FullName is computed from FirstName and LastName, so "Ann" and
 * "Lee" read as "Ann Lee".
 */
namespace GalraNo.UserManagement.Models;

public class UserInListDto
{
    public Guid Id { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }

    public string FullName => FirstName + " " + LastName;
    public Guid CompanyId { get;set; }
    public string CompanyName { get; set; }
    public RoleBaseDto[] Roles { get; set; }
    public UserLocationRolesDetailsDto[] LocationRoles { get; set; }
    public UserGroupBaseDto[] Groups { get; set; }
    public UserLocationRolesDetailsDto[] GroupsLocationRoles { get; set; }
    public bool Locked { get; set; }
    public bool External { get; set; }
    public string PhoneNumber { get; set; }
    public DateTime? LastUsedAt { get; set; }
}

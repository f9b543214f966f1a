/*
 * Gathers a user's identity with company details, language, modules, roles, permissions,
 * preferences, MFA flags, consent file and per-location data. Roles and permissions are flat
 * string arrays here, and each UserInfoLocationDto lists its own. FullName is derived on each
 * read, and CompanyParentId stays null when no parent is set.
 */
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.UserManagement.Models;

public class UserInfoDto
{
    public Guid Id { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string FullName => FirstName + " " + LastName;
    public Guid CompanyId { get; set; }
    public Guid? CompanyParentId { get; set; }
    public string CompanyName { get; set; }
    public Currency CompanyCurrency { get; set; }
    public string CompanyTimeZone { get; set; }
    public string ExternalId { get; set; }
    public bool External { get; set; }
    public string Language { get; set; }
    public string[] Modules { get; set; }
    public string[] Roles { get; set; }
    public string[] Permissions { get; set; }
    public string Preferences { get; set; }
    public bool MfaEmailEnabled { get; set; }
    public bool MfaEmailRequired { get; set; }
    public Guid? ConsentFileId { get; set; }
    public string ConsentFileUrl { get; set; }
    public string PhoneNumber { get; set; }
    public UserInfoLocationDto[] Locations { get; set; }
}

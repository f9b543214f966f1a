/*
 * User profile fields that CreateUserModel extends; the type satisfies IModelWithExternalId
 * through its ExternalId string. Roles hold role Guids directly, while LocationRoles nest
 * per-location role data in UserLocationRolesDto.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models;

public class BaseUserDto : IModelWithExternalId
{
    public string Email { get; set; }
    public string Username { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Position { get; set; }
    public string PhoneNumber { get; set; }
    public string Country { get; set; }
    public string ExternalId { get; set; }
    public string Language { get; set; }
    public string Description { get; set; }
    public IEnumerable<Guid> Roles { get; set; }
    public IEnumerable<UserLocationRolesDto> LocationRoles { get; set; }
}

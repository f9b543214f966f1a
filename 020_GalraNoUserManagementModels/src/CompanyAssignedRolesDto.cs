/*
 * Array of role Guids, the id-only counterpart of CompanyAssignedRoleDto.
 */
using System;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyAssignedRolesDto
{
    public Guid[] RoleIds { get; set; }
}

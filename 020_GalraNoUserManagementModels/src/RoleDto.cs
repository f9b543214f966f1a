/*
 * RoleBaseDto plus nested RoleDto children and PermissionDto permissions, which forms a recursive
 * tree.
 */
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class RoleDto: RoleBaseDto
{
    // assigned roles
    public IEnumerable<RoleDto> Roles { get; set; }
    public IEnumerable<PermissionDto> Permissions { get; set; }
}

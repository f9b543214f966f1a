/*
 * Role creation input expressed in ids: RoleId, CompanyId, and child Roles and Permissions as Guid
 * sequences. It mirrors the key-based fields of CreateOrUpdateRoleDto.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class CreateRoleModel
{
    public Guid RoleId { get; set; }
    public Guid CompanyId { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public string Abbreviation { get; set; }
    public string Description { get; set; }
    public bool AllowLocationAssignment { get; set; }
    public IEnumerable<Guid> Roles { get; set; }
    public IEnumerable<Guid> Permissions { get; set; }
}

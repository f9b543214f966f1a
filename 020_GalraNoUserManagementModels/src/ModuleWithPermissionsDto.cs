/*
 * The same fields as ModuleDto plus the module's permissions, given as a sequence of PermissionDto
 * with id, key and name.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class ModuleWithPermissionsDto
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public IEnumerable<PermissionDto> Permissions { get; set; }
}

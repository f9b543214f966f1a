/*
 * Sequence of PermissionDto plus a Total stored separately as long.
 */
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class PermissionsDto
{
    public IEnumerable<PermissionDto> Permissions { get; set; }
    public long Total { get; set; }
}

/*
 * Sequence of modules with their permissions, plus a Total stored separately as long.
 */
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class ModulesDto
{
    public IEnumerable<ModuleWithPermissionsDto> Modules { get; set; }
    public long Total { get; set; }
}

/*
 * Three flat string arrays: modules, roles and permissions.
 */
namespace GalraNo.UserManagement.Models;

public class ModulesAndPermissionsDto
{
    public string[] Modules { get; set; }
    public string[] Roles { get; set; }
    public string[] Permissions { get; set; }
}

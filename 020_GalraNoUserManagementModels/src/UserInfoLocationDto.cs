/*
 * Holds one location's id, name, main flag and time zone, along with the role and permission
 * strings listed for it.
 */
namespace GalraNo.UserManagement.Models;

public class UserInfoLocationDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool IsMain { get; set; }
    public string TimeZone { get; set; }
    public string[] Roles { get; set; }
    public string[] Permissions { get; set; }
}

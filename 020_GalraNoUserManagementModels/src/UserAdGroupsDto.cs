/*
 * Pairs a user name with group names given as strings.
 */
namespace GalraNo.UserManagement.Models;

public class UserAdGroupsDto
{
    public string UserName { get; set; }
    public string[] Groups { get; set; }
}

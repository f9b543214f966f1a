/*
 * Identifies a user group by Id, Name and Key inside user records.
 */
namespace GalraNo.UserManagement.Models;

public sealed class UserGroupBaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Key { get; set; }
}

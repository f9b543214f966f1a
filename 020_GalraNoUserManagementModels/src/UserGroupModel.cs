/*
 * Describes a single user group, with IsUseWorkspace and Workspace but no member list or company.
 */
namespace GalraNo.UserManagement.Models;

public sealed class UserGroupModel
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public bool IsUseWorkspace { get; set; }

    public string Workspace { get; set; }

    public string Description { get; set; }

    public string Key { get; set; }
}

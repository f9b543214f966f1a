namespace GalraNo.UserManagement.Models;

/// <summary>
/// Workspace of a user group, as listed by IUserGroupClient.GetWorkspacesAsync.
/// </summary>
public class UserGroupWorkspaceModel
{
    public Guid Id { get; set; }

    public string Workspace { get; set; }
}

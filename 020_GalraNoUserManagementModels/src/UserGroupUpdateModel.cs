/*
 * Carries the editable group fields. Here the flag is IsCreateWorkspace, while the read models use
 * IsUseWorkspace.
 */
namespace GalraNo.UserManagement.Models;

public class UserGroupUpdateModel
{
    public string Name { get; set; }

    public string Description { get; set; }

    public bool IsCreateWorkspace { get; set; }

    public string Workspace { get; set; }

    public string Key { get; set; }
}

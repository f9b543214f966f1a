namespace GalraNo.Common.Domain.Enums;

/// <summary>
/// Values are distinct kinds; nesting is expressed by separate members.
/// </summary>
public enum FolderType
{
    Folder = 0,
    Workspace = 1,
    FolderInWorkspace = 2,
    Shared = 3,
    ExternalStoragesRoot = 4,
    ExternalStorage = 5,
    FolderInExternalStorage = 6,

    /// <summary>
    /// A user's own folder: the plain folder kind (070 ContentFolderDto default).
    /// </summary>
    User = Folder
}

namespace RALDATIA.Agent.Shared.Enums;

/// <summary>
/// Lists the local content folder kinds.
/// </summary>
public enum Folder
{
    Playlists,
    ShowBoards,
    Files,
    Projects,
    WayFindings,
    Folders,
}

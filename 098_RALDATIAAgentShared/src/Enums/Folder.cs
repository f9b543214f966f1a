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

    // Names the agent's repositories use for the same folders.
    Playlist = Playlists,
    ShowBoard = ShowBoards,
    File = Files,
    Project = Projects,
    WayFinding = WayFindings,
    GalraNoFolder = Folders,
}

namespace RALDATIA.Agent.Shared.Interfaces;

/// <summary>
/// Clean up content which is not in use.
/// </summary>
public interface ICleanupService
{
    /// <summary>
    /// Remove projects which are not in schedule or not in use by other playlists or showboards
    /// </summary>
    void CleanProjects();

    /// <summary>
    /// These follow the same rule as CleanProjects for their own content type.
    /// </summary>
    void CleanPlaylists();

    void CleanShowBoards();

    void CleanWayFindings();

    void CleanFolders();

    void CleanFiles();
}

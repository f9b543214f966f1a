using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

/// <summary>
/// Stores playlists and resolves what they reference.
/// </summary>
public interface IPlaylistsRepository : IBaseRepository
{
    bool Store(Playlist playlist);

    Playlist? Get(Guid playlistId);

    /// <summary>
    /// Returns all files ids in all playlists
    /// </summary>
    /// <returns></returns>
    Guid[] GetFilesIds();

    /// <summary>
    /// Return file ids in playlist
    /// </summary>
    /// <returns></returns>
    Guid[] GetFilesIds(Guid playlistId);

    /// <summary>
    /// Return projects ids in playlist
    /// </summary>
    /// <returns></returns>
    Guid[] GetProjectsIds(Guid id);

    /// <summary>
    /// Return playlists ids in playlist
    /// </summary>
    /// <returns></returns>
    Guid[] GetChildPlaylistsIds(Guid id, bool onlyOwn = true);
}

using System;

using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Repository containing playlists and related content files
    /// </summary>
    public interface IShowBoardsRepository : IBaseRepository
    {
        /// <summary>
        /// Stores the specified playlist.
        /// </summary>
        /// <param name="playlist">The playlist.</param>
        /// <returns>
        /// True, if playlist has changed, false otherwise.
        /// </returns>
        bool Store(ShowBoard playlist);

        /// <summary>
        /// Gets the playlist with the specified identifier.
        /// </summary>
        /// <param name="id">The playlist identifier.</param>
        /// <returns>The playlist.</returns>
        ShowBoard Get(Guid id);

        /// <summary>
        /// Gets the identifiers of all the files in the storage.
        /// </summary>
        /// <returns>Identifiers of all the files.</returns>
        Guid[] GetFilesIds();


        /// <summary>
        /// Gets the identifiers of all the projects in the storage.
        /// </summary>
        /// <returns>Identifiers of all the projects.</returns>
        Guid[] GetProjectsIds();

        /// <summary>
        /// Gets the identifiers of all the playlists in the storage.
        /// </summary>
        /// <returns>Identifiers of all the playlists.</returns>
        Guid[] GetPlaylistsIds();

        /// <summary>
        /// Gets the identifiers of all the files of the playlist with the specified identifier.
        /// </summary>
        /// <param name="id">The playlist identifier.</param>
        /// <returns>Identifiers of the files.</returns>
        Guid[] GetFilesIds(Guid id);

        /// <summary>
        /// Gets the identifiers of all the projects of the playlist with the specified identifier.
        /// </summary>
        /// <param name="id">The playlist identifier.</param>
        /// <returns>Identifiers of the projects.</returns>
        Guid[] GetProjectsIds(Guid id);

        /// <summary>
        /// Gets the identifiers of all the playlists of the playlist with the specified identifier.
        /// </summary>
        /// <param name="id">The playlist identifier.</param>
        /// <returns>Identifiers of the playlists.</returns>
        Guid[] GetPlaylistsIds(Guid id);
    }
}

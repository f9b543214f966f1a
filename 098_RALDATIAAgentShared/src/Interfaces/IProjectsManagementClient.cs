/*
 * Declares asynchronous fetches by id of projects, playlists and show boards from project
 * management. Playlists and show boards each have a plain and a published form, and playlist items
 * have their own call.
 */
using GalraNo.ProjectManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IProjectsManagementClient
{
    Task<PublishedProjectDto> GetProject(Guid id, CancellationToken cancellationToken);

    Task<PlaylistDto> GetPlaylist(Guid id, CancellationToken cancellationToken);

    Task<PlaylistItemsDto> GetPlaylistItems(Guid id, CancellationToken cancellationToken);

    Task<PublishedPlaylistDto> GetPublishedPlaylist(Guid id, CancellationToken cancellationToken);

    Task<ShowBoardDto> GetShowBoard(Guid id, CancellationToken cancellationToken);

    Task<PublishedShowBoardDto> GetPublishedShowBoard(Guid id, CancellationToken cancellationToken);
}

/*
 * Declares an asynchronous client contract for projects, playlists and show boards. It covers
 * reading them by id, creating them, writing project configuration, searching and deleting
 * playlists, and publishing. Every member takes a CancellationToken as its last parameter, so
 * callers can cancel any pending call.
 */
using GalraNo.Common.Models;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.ProjectManagement.Domain.Shared;
using GalraNo.ProjectManagement.Domain.Shared.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.ProjectManagement.Abstractions.Clients
{
    public interface IProjectsClient
    {
        /// <summary>
        /// These three publish methods take arrays of ids, so one call can cover several items of
        /// the same kind, and they return no result.
        /// </summary>
        Task PublishProjectAndProcessResponse(Guid[] ids, CancellationToken cancellationToken);

        Task PublishPlaylistsAndProcessResponse(Guid[] ids, CancellationToken cancellationToken);

        Task PublishShowBoardsAndProcessResponse(Guid[] ids, CancellationToken cancellationToken);

        Task<ProjectDto> GetProject(Guid id, CancellationToken cancellationToken);
        Task<string> GetProjectConfig(Guid id, CancellationToken cancellationToken);
        Task<ContentInfoDto[]> GetContentInfo(ContentRequestDto[] data, CancellationToken cancellationToken);
        /// <summary>
        /// Returns the Guid of the new project, and the size and language settings are passed as
        /// separate arguments.
        /// </summary>
        Task<Guid> CreateProject(string name, string description, string version, int width, int height, string defaultLanguage, string[] languages, CancellationToken cancellationToken);
        /// <summary>
        /// The config string is sent with its structure version, and the ids of the files,
        /// receptions and projects go in the same call.
        /// </summary>
        Task UpdateProjectConfigAndFiles(Guid projectId, string config, int configStructureVersion, Guid[] filesIds, Guid[] receptionsIds, Guid[] projectsIds, CancellationToken cancellationToken);

        Task<PlaylistDto> GetPlaylist(Guid id, CancellationToken cancellationToken);

        Task<ShowBoardDto> GetShowBoard(Guid id, CancellationToken cancellationToken);

        Task<Guid> CreateShowBoard(CreateUpdateShowBoardDto command, CancellationToken cancellationToken);
        Task<PlaylistItemsDto> GetPlaylistItems(Guid id, CancellationToken cancellationToken);
        Task<Guid> CreatePlaylist(string name, string description, TransitionEffect transitionEffect, int transitionEffectDuration, DisplayType displayType, int displayTime, string backgroundColor, ShuffleType shuffle, PlaylistBackgroundAudio backgroundAudio, CancellationToken cancellationToken);
        Task CreatePlaylistItems(Guid playlistId, CreatePlaylistItemDto[] items, CancellationToken cancellationToken);

        /// <summary>
        /// startIndex and endIndex bound the range of matches that comes back inside the QueryList.
        /// </summary>
        Task<QueryList<PlaylistInListDto>> SearchPlaylists(string search, int startIndex, int endIndex, CancellationToken cancellationToken);

        Task DeletePlaylist(Guid playlistId, CancellationToken cancellationToken);

        Task PublishPlaylist(Guid playlistId, CancellationToken cancellationToken);
    }
}

/*
 * Fetches project, playlist and show-board data by id from the project-management service. Each
 * method makes one GET on the base class's GalraNoClient, passes the cancellation token, and
 * returns the deserialized DTO. The published-project, published-playlist and both show-board
 * reads list 204 No Content as an allowed status. GetPlaylist and GetPlaylistItems use Flurl's
 * default status handling, so a non-success reply throws FlurlHttpException.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using System.Net;
using System.Net.Http;
using Flurl.Http;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.ProjectManagement.Abstractions.Models;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Client for published projects, playlists and show boards. The base class builds the
/// GalraNoClient against the project-management URL.
/// </summary>
public class GalraNoProjectsManagementClient : GalraNoBaseClient, IProjectsManagementClient
{
    /// <summary>
    /// Path segments joined with the id and an optional suffix. For example, GetProject builds
    /// projects/{id}/published.
    /// </summary>
    private const string ProjectsController = "projects";
    private const string PlaylistsController = "playlists";
    private const string ShowBoardsController = "showBoards";

    public GalraNoProjectsManagementClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService) : base(
        galraNoUrlHelper.GetProjectManagementUrl(), communicationDataProvider, failedRequestsService)
    {
    }

    public async Task<PublishedProjectDto> GetProject(Guid id, CancellationToken cancellationToken)
    {
        // Reads the published form of the project, not the editable one.
        return await GalraNoClient.Request(ProjectsController, id, "published").AllowHttpStatus((int)HttpStatusCode.NoContent).GetJsonAsync<PublishedProjectDto>(cancellationToken: cancellationToken);
    }

    public async Task<PublishedPlaylistDto> GetPublishedPlaylist(Guid id, CancellationToken cancellationToken)
    {
        return await GalraNoClient.Request(PlaylistsController, id, "published").AllowHttpStatus((int)HttpStatusCode.NoContent).GetJsonAsync<PublishedPlaylistDto>(cancellationToken: cancellationToken);
    }

    public async Task<PlaylistDto> GetPlaylist(Guid id, CancellationToken cancellationToken)
    {
        // Only the playlist itself; its items come from a separate call to playlists/{id}/items.
        return await GalraNoClient.Request(PlaylistsController, id).GetJsonAsync<PlaylistDto>(cancellationToken: cancellationToken);
    }

    public async Task<PlaylistItemsDto> GetPlaylistItems(Guid id, CancellationToken cancellationToken)
    {
        return await GalraNoClient.Request(PlaylistsController, id, "items").GetJsonAsync<PlaylistItemsDto>(cancellationToken: cancellationToken);
    }
    
    public async Task<ShowBoardDto> GetShowBoard(Guid id, CancellationToken cancellationToken)
    {
        // Unlike GetPublishedShowBoard, this reads showBoards/{id} without the published suffix.
        return await GalraNoClient.Request(ShowBoardsController, id).AllowHttpStatus((int)HttpStatusCode.NoContent).GetJsonAsync<ShowBoardDto>(cancellationToken: cancellationToken);
    }

    public async Task<PublishedShowBoardDto> GetPublishedShowBoard(Guid id, CancellationToken cancellationToken)
    {
        return await GalraNoClient.Request(ShowBoardsController, id, "published").AllowHttpStatus((int)HttpStatusCode.NoContent).GetJsonAsync<PublishedShowBoardDto>(cancellationToken: cancellationToken);
    }
}

/*
 * Runs a background loop that drains a download queue of show boards, playlists, way findings,
 * projects, single files and cleanup markers. Each item is fetched from the platform APIs, stored
 * in local repositories and followed by the files it references, which arrive in checksum-named
 * parts and are combined once every part is on disk. Show boards and playlists recurse into the
 * projects and playlists they contain, and projects into their folders, linked projects and way
 * findings. Download progress objects travel down each call, and ContentUpdated or
 * ContentPreviewDownloaded fire as new data lands. When a pass empties the queue, the queue is
 * reset and the cleanup service runs for each content kind touched.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using RALDATIA.Agent.GalraNoClient.Models;
using DownloadFileResult = RALDATIA.Agent.GalraNoClient.Models.DownloadFileResult;
using RALDATIA.Agent.GalraNoClient.Services.DownloadProgress;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;
using RALDATIA.Messages;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Domain.Enums;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.ProjectManagement.Abstractions.Models;
using NLog;
using PubSub;
using ILogger = NLog.ILogger;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Starts its worker loop from the constructor and stops it through Dispose; the one cancellation
/// token reaches every nested download.
/// </summary>
public class DownloadService : IDownloadService, IDisposable
{
    /// <summary>
    /// Shared by the worker loop and every download call; Dispose cancels it, which ends the loop
    /// at its next check and aborts in-flight requests that honour the token.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();
    private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    private readonly IWayFindingsClient _wayFindingsClient;
    private readonly IWayFindingRepository _wayFindingRepository;

    private readonly IFileStorageClient _fileStorageClient;
    private readonly IHttpClient _filesClient;
    private readonly IProjectsManagementClient _projectsClient;

    private readonly IPlaylistsRepository _playlistsRepository;
    private readonly IProjectsRepository _projectsRepository;
    private readonly IShowBoardsRepository _showBoardsRepository;
    private readonly IFoldersRepository _foldersRepository;
    private readonly IFilesRepository _filesRepository;

    private readonly IHealthService _healthService;
    private readonly IDownloadQueue _downloadQueue;
    private readonly IPublisher _publisher;

    private readonly ICleanupService _cleanupService;
    private readonly IMapper _mapper;
    /// <summary>
    /// Base address of file storage, read once in the constructor; GetFileDownloadUrl appends file
    /// paths to it.
    /// </summary>
    private readonly string _fileStorageUrl;

    public DownloadService(GalraNoUrlHelper galraNoUrlHelper,
                           IProjectsManagementClient projectsClient,
                           IHealthService healthService,
                           IPlaylistsRepository playlistsRepository,
                           IShowBoardsRepository showBoardsRepository,
                           IProjectsRepository projectsRepository,
                           ICleanupService cleanupService,
                           IDownloadQueue downloadQueue,
                           IWayFindingRepository wayFindingRepository,
                           IWayFindingsClient wayFindingsClient,
                           IFileStorageClient fileStorageClient,
                           IPublisher publisher,
                           IHttpClient filesClient,
                           IFilesRepository filesRepository,
                           IFoldersRepository foldersRepository,
                           IMapper mapper)
    {
        _projectsClient = projectsClient;
        _healthService = healthService;
        _playlistsRepository = playlistsRepository;
        _showBoardsRepository = showBoardsRepository;
        _projectsRepository = projectsRepository;
        _cleanupService = cleanupService;
        _downloadQueue = downloadQueue;
        _wayFindingRepository = wayFindingRepository;
        _wayFindingsClient = wayFindingsClient;
        _fileStorageClient = fileStorageClient;
        _publisher = publisher;
        _filesClient = filesClient;
        _filesRepository = filesRepository;
        _foldersRepository = foldersRepository;
        _mapper = mapper;

        _fileStorageUrl = galraNoUrlHelper.GetFileStorageUrl();

        // The worker loop starts as soon as the object is built, before any caller can set
        // DownloadProjectsIntervalMSec, so a changed interval only applies from the next pause.
        Task.Run(DownloadItems);
    }

    /// <summary>
    /// Pause in milliseconds between passes over the queue; with the default 1000 an empty queue is
    /// polled about once a second.
    /// </summary>
    public int DownloadProjectsIntervalMSec { get; set; } = 1000;
    /// <summary>
    /// Parameters: ContentPreviewDownloadedEventArgs
    /// </summary>
    public event EventHandler<ContentPreviewDownloadedEventArgs> ContentPreviewDownloaded;
    /// <summary>
    /// Raised with the content type and id whenever a stored item changed or a file gained new
    /// data; file-only changes inside a playlist or show board do not raise it for that container.
    /// </summary>
    public event EventHandler<ContentUpdatedEventArgs> ContentUpdated;

    /// <summary>
    /// Endless worker: each pass drains the queue, dispatches items by type, records which content
    /// kinds were touched, then runs the matching cleanups and waits. It only exits when
    /// cancellation is requested, checked before each item and after the queue empties.
    /// </summary>
    private async Task DownloadItems()
    {
        while (true)
        {
            try
            {
                // These flags gather the content kinds seen during this pass; they choose which
                // cleanups run once the queue is empty.
                bool newShowBoardsDownloaded = false;
                bool newPlaylistsDownloaded = false;
                bool newProjectsDownloaded = false;
                bool newFilesDownloaded = false;
                bool newWayFindingsDownloaded = false;

                // Limits the trace message to once per non-empty pass, so idle polling writes
                // nothing.
                bool firstDownload = true;

                while (_downloadQueue.TryDequeue(out ItemToDownload item))
                {
                    if (firstDownload)
                    {
                        _logger.Trace("Download items (projects, playlists, files)");
                        firstDownload = false;
                    }

                    if (_cancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }

                    // A failing item is logged and its progress entry dropped, so one bad item
                    // never stops the rest of the queue.
                    try
                    {
                        switch (item.Type)
                        {
                            case ItemToDownload.ItemType.ShowBoard:
                                // Show boards, playlists and way findings also mark files, because
                                // each of them pulls in its referenced files and the file cleanup
                                // must run afterwards.
                                newFilesDownloaded = true;
                                newShowBoardsDownloaded = true;
                                await DownloadShowBoard(item.Id, (DownloadShowBoardProgress)item.DownloadProgress, _cancellationTokenSource.Token, item.PreviewId);
                                break;
                            case ItemToDownload.ItemType.Playlist:
                                newFilesDownloaded = true;
                                newPlaylistsDownloaded = true;
                                await DownloadPlaylist(item.Id, (DownloadPlaylistProgress)item.DownloadProgress, _cancellationTokenSource.Token, item.PreviewId);
                                break;
                            case ItemToDownload.ItemType.WayFinding:
                                newFilesDownloaded = true;
                                newWayFindingsDownloaded = true;
                                await DownloadWayFinding(item.Id, (DownloadWayFindingProgress)item.DownloadProgress, _cancellationTokenSource.Token, item.PreviewId);
                                break;
                            case ItemToDownload.ItemType.Project:
                                newProjectsDownloaded = true;
                                await DownloadProject(item.Id, (DownloadProjectProgress)item.DownloadProgress, _cancellationTokenSource.Token);
                                break;
                            case ItemToDownload.ItemType.File:
                                newFilesDownloaded = true;
                                // A standalone file fetches its own metadata; the event fires only
                                // when the file actually gained new content or moved folder.
                                var downloadFileResult = await DownloadFileInParts(item.Id, (DownloadFileProgress)item.DownloadProgress, _cancellationTokenSource.Token);
                                if (downloadFileResult?.FileWasDownloaded ?? false)
                                {
                                    OnContentUpdated(ContentType.File, item.Id);
                                }
                                break;
                            // A cleanup marker downloads nothing; it sets every flag so that all
                            // the cleanups run at the end of this pass, and it completes its
                            // progress object at once.
                            case ItemToDownload.ItemType.Cleanup:
                                newFilesDownloaded = true;
                                newShowBoardsDownloaded = true;
                                newPlaylistsDownloaded = true;
                                newWayFindingsDownloaded = true;
                                newProjectsDownloaded = true;
                                ((CleanupProgress)item.DownloadProgress).Done();
                                break;
                        }

                        // Preview items carry the id of the preview they belong to; the event maps
                        // the queue item type to a content type for listeners.
                        if (item.PreviewId != null)
                        {
                            ContentPreviewDownloaded?.Invoke(this,
                                                             new ContentPreviewDownloadedEventArgs(ItemToDownload.Map(item.Type), (Guid)item.PreviewId, item.Id));
                        }

                        // The callback supplied with the item runs only after a successful
                        // download, since an exception jumps to the catch first.
                        item.DownloadedAction?.Invoke();
                    }
                    catch (Exception e)
                    {
                        _logger.Fatal(e, $"Download item '{item.Id}' type '{item.Type}' fail. Message: {e.Message}");
                        _downloadQueue.RemoveProgressItem(item.Id);
                    }
                }

                if (newProjectsDownloaded ||
                    newFilesDownloaded ||
                    newPlaylistsDownloaded ||
                    newShowBoardsDownloaded ||
                    newWayFindingsDownloaded)
                {
                    _logger.Trace("Download items done");
                    // The queue is reset only after a pass that handled at least one item.
                    _downloadQueue.ResetQueue();
                }

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                if (newProjectsDownloaded)
                {
                    // Projects can drop folders, so folders are cleaned together with projects.
                    _cleanupService.CleanProjects();
                    _cleanupService.CleanFolders();
                }

                // Files are cleaned after any pass touching projects or files; every item type
                // except a bare project also sets the files flag.
                if (newProjectsDownloaded || newFilesDownloaded)
                {
                    _cleanupService.CleanFiles();
                }

                if (newPlaylistsDownloaded)
                {
                    _cleanupService.CleanPlaylists();
                }

                if (newShowBoardsDownloaded)
                {
                    _cleanupService.CleanShowBoards();
                }

                if (newWayFindingsDownloaded)
                {
                    _cleanupService.CleanWayFindings();
                }

                await Task.Delay(DownloadProjectsIntervalMSec);
            }
            catch (Exception e)
            {
                // A failure outside the per-item handler resets the queue and the loop starts over
                // straight away, without the interval pause.
                _downloadQueue.ResetQueue();
                _logger.Fatal(e, $"Download items thread fail. Message: {e.Message}");
            }
        }
    }

    /// <summary>
    /// Fetches the published project, widens its file list with folder contents and hands off to
    /// DownloadProjectConfigAndFiles. A null reply is treated as an unpublished project: progress
    /// is completed with no files and nothing is stored.
    /// </summary>
    private async Task DownloadProject(Guid projectId, DownloadProjectProgress downloadProgress, CancellationToken cancellationToken)
    {
        _logger.Trace($"Download project '{projectId}'");

        var project = await _healthService.CallPlatformApi(async () => await _projectsClient.GetProject(projectId, cancellationToken), "Get published project", null, false);
        // Marked before the null check, so progress advances whether or not the project exists.
        downloadProgress.ProjectDtoReceived = true;

        if (project == null)
        {
            _logger.Trace($"Project '{projectId}' not published");
            downloadProgress.ProjectConfigReceived = true;
            downloadProgress.SetFiles(Array.Empty<Guid>());
            return;
        }

        // A mismatched id is logged and then overwritten with the requested id, so the project is
        // still stored under the id that was asked for.
        if (projectId != project.Id)
        {
            _logger.Error($"Downloaded project structure contains wrong id: '{projectId}' != '{project.Id}'");
            project.Id = projectId;
        }

        project.Files ??= [];
        // Duplicate ids are removed so each file is downloaded and counted in progress only once.
        var projectFiles = project.Files.Distinct().ToArray();

        var foldersIds = project.FoldersIds ?? [];

        // Folder contents join the file list. Example: project files {A,B}, storage reports {B,C}
        // in the folders, locally known folder files {C,D}; D is gone from storage, and the final
        // list is {A,B,C,D}.
        if (foldersIds.Any())
        {
            var folders = await _fileStorageClient.GetFolders(foldersIds, cancellationToken);
            foreach (var folder in folders)
            {
                _foldersRepository.Store(folder);
            }
            // Only file types the player supports are requested from the folders.
            var filesIds = await _fileStorageClient.GetFoldersFilesIds(foldersIds, Constants.PlayerSupportedFileTypes, cancellationToken);
            if (filesIds.Length != 0)
            {
                projectFiles = projectFiles.Union(filesIds).ToArray();
            }

            var existingFiles = _filesRepository.GetFilesFromFolders(foldersIds).Select(x => x.Id).ToArray();
            // Files still recorded locally for these folders but no longer returned by storage are
            // added too, so they also go through the per-file download and metadata update.
            var deletedFiles = existingFiles.Except(filesIds).ToArray();
            if (deletedFiles.Any())
            {
                projectFiles = projectFiles.Union(deletedFiles).ToArray();
            }
        }

        // Progress must know the full file list before the download starts, because per-file
        // progress objects are looked up by id from it.
        downloadProgress.SetFiles(projectFiles);

        await DownloadProjectConfigAndFiles(project, projectFiles, downloadProgress, cancellationToken);
    }

    /// <summary>
    /// Stores the project, fetches its config when this published version is not on disk yet,
    /// deletes older configs, downloads files, the preview file and way findings, and raises
    /// ContentUpdated when the config or any file is new.
    /// </summary>
    private async Task DownloadProjectConfigAndFiles(PublishedProjectDto project,
                                                     Guid[] filesIds,
                                                     DownloadProjectProgress downloadProgress,
                                                     CancellationToken cancellationToken)
    {
        // The project is stored before any download, so repository lookups for it succeed even
        // when a later step throws.
        _projectsRepository.Store(project);

        bool newConfigOrFileWasDownloaded = false;

        // The config path includes the published date, so a republished project gets a new path
        // and triggers a fresh config download.
        var projectFilePath = FilesHelper.GetProjectConfigPath(project.Id, project.PublishedDate);
        if (!File.Exists(projectFilePath))
        {
            var projectConfig = await _fileStorageClient.DownloadNextFile(GetFileDownloadUrl(project.ConfigId), cancellationToken);
            await File.WriteAllBytesAsync(projectFilePath, projectConfig, cancellationToken);
            newConfigOrFileWasDownloaded = true;

            // Following workes in case project was not downloaded yet and we don't want to call project management API for each project
            foreach (var linkedProjectId in project.ProjectsIds.EmptyIfNull())
            {
                // Linked projects are queued only when this config is new, the link is not already
                // downloading and the project is not stored yet, which avoids calling the project
                // API once for every link.
                if (!_downloadQueue.IsContentDownloading(ContentType.Project, linkedProjectId))
                {
                    if (_projectsRepository.Get(linkedProjectId) == null)
                    {
                        _downloadQueue.AddProjectToDownloadQueue(linkedProjectId);
                    }
                }
            }
        }
        // Set even when the config was already on disk, since it is then available locally.
        downloadProgress.ProjectConfigReceived = true;

        // Every config for this project other than the current one is deleted, leaving one config
        // per project on disk.
        var oldProjectConfigs = FilesHelper
                               .GetExistProjectConfigs(project.Id)
                               .Where(x => !x.Equals(projectFilePath, StringComparison.InvariantCultureIgnoreCase));
        foreach (var file in oldProjectConfigs)
        {
            File.Delete(file);
        }

        if (await DownloadFilesInParts(filesIds, downloadProgress, cancellationToken))
        {
            newConfigOrFileWasDownloaded = true;
        }

        // The preview file is fetched without progress, and its result does not count towards
        // ContentUpdated.
        await DownloadProjectPreviewFile(project.PreviewFileId, cancellationToken);

        if (project.WayFindingsIds is { Length: > 0 })
        {
            // Way findings get nested progress entries, registered before their downloads run one
            // after another.
            downloadProgress.SetWayFindings(project.WayFindingsIds);

            foreach (var wayFindingId in project.WayFindingsIds)
            {
                await DownloadWayFinding(wayFindingId, downloadProgress.GetFindingProgress(wayFindingId), cancellationToken);
            }
        }

        if (newConfigOrFileWasDownloaded)
        {
            OnContentUpdated(ContentType.Project, project.Id);
        }
    }

    /// <summary>
    /// Skips projects that have no preview file; otherwise downloads it into the default files
    /// folder, fetching its metadata first.
    /// </summary>
    private async Task DownloadProjectPreviewFile(Guid? fileId, CancellationToken cancellationToken)
    {
        if (!fileId.HasValue)
            return;

        await DownloadFileInParts(fileId.Value, progress: null, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Fetches a playlist, published or, when previewId is given, the draft, and stores it as a
    /// Playlist. It then downloads the files, projects and child playlists the repository reports
    /// for it. A null reply or an id mismatch ends the download with an empty file list.
    /// </summary>
    private async Task DownloadPlaylist(Guid id, DownloadPlaylistProgress downloadProgress, CancellationToken cancellationToken, Guid? previewId = null)
    {
        _logger.Trace($"Download playlist '{id}'");

        PublishedPlaylistDto playlistDto = previewId is null
                                               ? await _healthService.CallPlatformApi(async () => await _projectsClient.GetPublishedPlaylist(id, cancellationToken), "Get published playlist", null, false)
                                               : await DownloadPreviewPlaylist(id, cancellationToken);
        // Marked before the null check, so progress advances even when the playlist is missing.
        downloadProgress.PlaylistDtoReceived = true;

        if (playlistDto == null)
        {
            downloadProgress.SetFiles([]);
            return;
        }

        if (id != playlistDto.Id)
        {
            _logger.Error($"Downloaded playlist structure contains wrong id: '{id}' != '{playlistDto.Id}'");
            downloadProgress.SetFiles([]);
            return;
        }

        // A preview is stored under previewId instead of the playlist id, which keeps draft
        // content apart from the published one.
        var playlist = new Playlist
        {
            Id = previewId ?? playlistDto.Id,
            BackgroundColor = playlistDto.BackgroundColor,
            Shuffle = playlistDto.Shuffle,
            Items = playlistDto.Items
                               .OrderBy(i => i.Order)
                               .Select(i => PlaylistItem.FromDto(i, playlistDto))
                               .ToArray(),
            BackgroundAudioVolume = playlistDto.BackgroundAudio?.Volume ?? 0,
            BackgroundAudioType = playlistDto.BackgroundAudio?.Type ?? GalraNo.ProjectManagement.Domain.Shared.Enums.BackgroundAudioSourceType.Url,
            BackgroundAudioUrl = playlistDto.BackgroundAudio?.Url,
            BackgroundAudioItems = playlistDto.BackgroundAudio?.Items ?? [],
            BackgroundAudioFadeEffect = playlistDto.BackgroundAudio?.FadeEffect ?? false
        };

        // Store reports whether the stored data changed; only that result decides ContentUpdated
        // for this playlist.
        var contentWasUpdated = _playlistsRepository.Store(playlist);

        // The file, project and child playlist lists come from the repository after storing, so
        // they reflect the playlist just saved.
        var filesIds = _playlistsRepository.GetFilesIds(playlist.Id).Distinct().ToArray();
        downloadProgress.SetFiles(filesIds);
        await DownloadFilesInParts(filesIds, downloadProgress, cancellationToken);

        var projectsIds = _playlistsRepository.GetProjectsIds(playlist.Id);
        downloadProgress.SetProjects(projectsIds);
        foreach (var projectId in projectsIds)
        {
            await DownloadProject(projectId, downloadProgress.GetProjectProgress(projectId), cancellationToken);
        }

        var playlistsIds = _playlistsRepository.GetChildPlaylistsIds(playlist.Id, true);
        downloadProgress.SetChildPlaylists(playlistsIds);
        foreach (var childPlaylistId in playlistsIds)
        {
            // Child playlists recurse without a previewId, so they are always fetched in their
            // published form.
            await DownloadPlaylist(childPlaylistId, downloadProgress.GetChildPlaylistProgress(childPlaylistId), cancellationToken);
        }

        if (contentWasUpdated)
        {
            OnContentUpdated(ContentType.Playlist, playlist.Id);
        }
    }

    /// <summary>
    /// Builds a published-shaped playlist from draft data: the playlist and its items come from two
    /// calls and are mapped separately.
    /// </summary>
    private async Task<PublishedPlaylistDto> DownloadPreviewPlaylist(Guid id, CancellationToken cancellationToken)
    {
        var playlistDto = await _healthService.CallPlatformApi(async () => await _projectsClient.GetPlaylist(id, cancellationToken), "Get playlist", null, true);
        var publishedPlayListDto = _mapper.Map<PublishedPlaylistDto>(playlistDto);
        var playlistItemsDto = await _healthService.CallPlatformApi(async () => await _projectsClient.GetPlaylistItems(id, cancellationToken), "Get playlist items", null, true);
        publishedPlayListDto.Items = playlistItemsDto.Items.Select(x => _mapper.Map<PublishedPlaylistItemDto>(x)).ToArray();
        return publishedPlayListDto;
    }

    /// <summary>
    /// Fetches a show board, published or draft, stores it, then downloads its files, projects and
    /// playlists with nested progress, in the same way as DownloadPlaylist.
    /// </summary>
    private async Task DownloadShowBoard(Guid id, DownloadShowBoardProgress downloadProgress, CancellationToken cancellationToken, Guid? previewId = null)
    {
        _logger.Trace($"Download ShowBoard '{id}'");

        var showBoardDto = previewId is null
                               ? await _healthService.CallPlatformApi(async () => await _projectsClient.GetPublishedShowBoard(id, cancellationToken), "Get published showBoard", null, false)
                               : await DownloadPreviewShowBoard(id, cancellationToken);
        downloadProgress.PlaylistDtoReceived = true;

        if (showBoardDto == null)
        {
            downloadProgress.SetFiles([]);
            return;
        }

        if (id != showBoardDto.Id)
        {
            _logger.Error($"Downloaded showBoard structure contains wrong id: '{id}' != '{showBoardDto.Id}'");
            downloadProgress.SetFiles([]);
            return;
        }

        var showBoard = new ShowBoard
        {
            Id = previewId ?? showBoardDto.Id,
            BackgroundColor = showBoardDto.BackgroundColor,
            Orientation = showBoardDto.Orientation,
            AspectRatio = showBoardDto.AspectRatio,
            FitScreen = showBoardDto.FitScreen,
            Items = showBoardDto.Items
                                 .Select(i => new ShowBoardItem(i.ContentType,
                                                                i.ContentId,
                                                                i.Top,
                                                                i.Left,
                                                                i.Width,
                                                                i.Height,
                                                                i.WidthPx,
                                                                i.HeightPx,
                                                                i.DisplayType,
                                                                i.UseBorder,
                                                                i.BorderSize,
                                                                i.ContentProperties,
                                                                i.Volume))
                                 .ToArray(),
        };

        // Only a change in the stored show board raises ContentUpdated; new files or nested
        // content alone do not.
        bool showBoardWasUpdated = _showBoardsRepository.Store(showBoard);

        var filesIds = _showBoardsRepository.GetFilesIds(showBoard.Id).Distinct().ToArray();
        downloadProgress.SetFiles(filesIds);
        await DownloadFilesInParts(filesIds, downloadProgress, cancellationToken);

        var projectsIds = _showBoardsRepository.GetProjectsIds(showBoard.Id);
        downloadProgress.SetProjects(projectsIds);
        foreach (var projectId in projectsIds)
        {
            await DownloadProject(projectId, downloadProgress.GetProjectProgress(projectId), cancellationToken);
        }

        var playlistsIds = _showBoardsRepository.GetPlaylistsIds(showBoard.Id);
        downloadProgress.SetPlaylists(playlistsIds);
        foreach (var playlistId in playlistsIds)
        {
            // Nested playlists are fetched in published form, since no previewId is passed on.
            await DownloadPlaylist(playlistId, downloadProgress.GetPlaylistProgress(playlistId), cancellationToken);
        }

        if (showBoardWasUpdated)
        {
            OnContentUpdated(ContentType.ShowBoard, showBoard.Id);
        }
    }

    /// <summary>
    /// Maps the draft show board to the published form so DownloadShowBoard can treat both alike.
    /// </summary>
    private async Task<PublishedShowBoardDto> DownloadPreviewShowBoard(Guid id, CancellationToken cancellationToken)
    {
        var showBoardDto = await _healthService.CallPlatformApi(async () => await _projectsClient.GetShowBoard(id, cancellationToken), "Get showBoard", null, true);
        return _mapper.Map<PublishedShowBoardDto>(showBoardDto);
    }

    /// <summary>
    /// Fetches a published way finding, stores it and downloads its files. With a previewId no
    /// request is made, so the method ends with an empty file list.
    /// </summary>
    private async Task DownloadWayFinding(Guid id, DownloadWayFindingProgress downloadProgress, CancellationToken cancellationToken, Guid? previewId = null)
    {
        _logger.Trace($"Download wayFinding '{id}'");

        var wayFindingDto = previewId is null
                                ? await _healthService.CallPlatformApi(async () => await _wayFindingsClient.GetPublishedWayFinding(id, cancellationToken), "Get published wayFinding", null, false)
                                : null;
        downloadProgress.WayFindingDtoReceived = true;

        if (wayFindingDto == null)
        {
            _logger.Trace($"WayFinding '{id}' is not published");
            downloadProgress.SetFiles([]);
            return;
        }

        if (id != wayFindingDto.Id)
        {
            _logger.Error($"Downloaded wayFinding structure contains wrong id: '{id}' != '{wayFindingDto.Id}'");
            downloadProgress.SetFiles([]);
            return;
        }

        // Store reports whether the stored way finding changed, which decides ContentUpdated.
        var wayFindingWasUpdated = _wayFindingRepository.Store(wayFindingDto);

        var filesIds = _wayFindingRepository.GetFilesIds(wayFindingDto.Id).ToArray();
        downloadProgress.SetFiles(filesIds);
        await DownloadFilesInParts(filesIds, downloadProgress, cancellationToken);

        if (wayFindingWasUpdated)
        {
            OnContentUpdated(ContentType.WayFinding, wayFindingDto.Id);
        }
    }

    private string GetFileDownloadUrl(Guid fileId)
    {
        return $"{_fileStorageUrl}/files/{fileId}/download";
    }

    /// <summary>
    /// Fetches metadata for all ids in one batch, then downloads each file in turn, and returns
    /// true when any file gained new content. An empty list returns false without any request.
    /// </summary>
    private async Task<bool> DownloadFilesInParts(Guid[] filesIds, DownloadProgressWithFilesBase progress, CancellationToken cancellationToken)
    {
        if (!filesIds.Any())
        {
            // no error
            return false;
        }

        var metas = await DownloadFilesMetadata(filesIds, cancellationToken);
        bool fileWasDownloaded = false;

        foreach (var fileId in filesIds)
        {
            // A file missing from the batch gets null metadata, which is passed on unchanged.
            var meta = metas.FirstOrDefault(x => x.Id == fileId);

            var downloadFileResult = await DownloadFileInParts(fileId, meta, progress.GetFileProgress(fileId), cancellationToken);
            if (downloadFileResult?.FileWasDownloaded ?? false)
            {
                fileWasDownloaded = true;
            }
        }

        return fileWasDownloaded;
    }

    /// <summary>
    /// Downloads into the default files folder and names the file after its id, using metadata the
    /// caller already holds.
    /// </summary>
    public async Task<DownloadFileResult> DownloadFileInParts(Guid fileId, FileDto fileMetadata, DownloadFileProgress progress, CancellationToken cancellationToken)
    {
        return await DownloadFileInParts(FilesHelper.FilesFolderPath, fileId, fileId.ToString(), fileMetadata, progress, cancellationToken);
    }

    /// <summary>
    /// Variant for callers without metadata: fetches it first, then downloads into the default
    /// folder.
    /// </summary>
    private async Task<DownloadFileResult> DownloadFileInParts(Guid fileId, DownloadFileProgress progress, CancellationToken cancellationToken)
    {
        var fileMetadata = await DownloadFileMetadata(fileId, cancellationToken);
        return await DownloadFileInParts(FilesHelper.FilesFolderPath, fileId, fileId.ToString(), fileMetadata, progress, cancellationToken);
    }

    /// <summary>
    /// Lets callers choose the folder and the name the file is saved under; the metadata is still
    /// looked up by id.
    /// </summary>
    public async Task<DownloadFileResult> DownloadFileCustomNameInParts(string fileDirectory, Guid fileId, string fileName, DownloadFileProgress progress, CancellationToken cancellationToken)
    {
        var fileMetadata = await DownloadFileMetadata(fileId, cancellationToken);
        return await DownloadFileInParts(fileDirectory, fileId, fileName, fileMetadata, progress, cancellationToken);
    }

    /// <summary>
    /// Core file download. It refreshes stored metadata, skips files whose combined copy still
    /// matches, and otherwise fetches missing parts. When every part is on disk, they are combined
    /// in Start order and the parts are removed. It returns null on missing metadata, cancellation,
    /// errors or denied file access. Progress gets the part count followed by one increment for
    /// metadata and one per part attempted; 3 parts give 4 increments.
    /// </summary>
    private async Task<DownloadFileResult> DownloadFileInParts(string fileDirectory,
                                                               Guid fileId,
                                                               string fileName,
                                                               FileDto fileMetadata,
                                                               DownloadFileProgress progress,
                                                               CancellationToken cancellationToken)
    {
        // An empty id is logged with a stack trace and answered with no path, before any disk or
        // network work.
        if (fileId == Guid.Empty)
        {
            var t = new System.Diagnostics.StackTrace();
            _logger.Error("An attempt to download empty Guid file. StackTrace: " + t);
            return new DownloadFileResult
                   {
                       FilePath = null,
                       FileWasDownloaded = false
                   };
        }

        var fileFolder = FilesHelper.GetFileFolder(fileDirectory, fileName);
        if (!Directory.Exists(fileFolder))
        {
            Directory.CreateDirectory(fileFolder);
        }

        string filePath;
        try
        {
            // The stored metadata is read before it is updated, so the check below compares the
            // previous download with the new metadata.
            var fileStoredMetadata = FilesHelper.GetFileMetadata(fileDirectory, fileId);
            fileMetadata = await _filesRepository.UpdateFileMetadata(fileDirectory, fileName, fileId, fileMetadata, cancellationToken);
            // Without metadata there is nothing to fetch; progress is completed with zero parts so
            // waiting callers can finish.
            if (fileMetadata is null)
            {
                progress?.SetFilePartsCount(0);
                progress?.FilePartsOrMetadataDownloadedInc();
                return null;
            }

            // Index -1 gives the path of the combined file rather than of a part.
            filePath = FilesHelper.GetFilePath(fileDirectory, fileName, -1);
            if (File.Exists(filePath))
            {
                var fileSize = new FileInfo(filePath).Length;
                // The combined file is kept only when its size equals the stored content length
                // and every previously stored part checksum still appears in the new metadata.
                if (fileStoredMetadata is not null && fileSize == fileStoredMetadata.ContentLength &&
                    fileStoredMetadata.Parts.All(sp => fileMetadata.Parts.Any(p => sp.Checksum == p.Checksum)))
                {
                    // file exist and not broken - skip every thing
                    progress?.SetFilePartsCount(0);
                    progress?.FilePartsOrMetadataDownloadedInc();
                    // An unchanged file still counts as new data when it moved to another folder.
                    var dataWasChanged = fileStoredMetadata.FolderId != fileMetadata.FolderId;
                    return new DownloadFileResult
                           {
                               FilePath = filePath,
                               FileWasDownloaded = dataWasChanged
                           };
                }
            }

            progress?.SetFilePartsCount(fileMetadata.Parts.Count());
            progress?.FilePartsOrMetadataDownloadedInc();
            _logger.Trace($"Download file '{fileName}'");

            // Errors while fetching parts are caught below, but the combine step after the try is
            // not, so failures there reach the caller.
            await DownloadFilePartsAsync(fileDirectory, fileName, fileMetadata, progress, cancellationToken);
        }
        catch (TaskCanceledException)
        {
            _logger.Info($"Download file '{fileName}' was cancelled.");
            return null;
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Error download file '{fileName}'");
            return null;
        }

        var newDataDownloaded = false;
        // Parts are named by checksum, so any part whose checksum file is absent is still missing.
        // One that failed verification leaves the file uncombined and the result reports no new
        // data; verified parts stay on disk for the next attempt.
        var partsForDownload = fileMetadata.Parts.Where(x =>
                                                            !File.Exists(
                                                                 FilesHelper.GetPartPath(fileDirectory, fileName, x.Checksum)));
        if (!partsForDownload.Any())
        {
            _logger.Trace("Wait for file access from player.");
            // The player is asked to release the file before it is overwritten.
            _publisher.Publish(new ReleaseFileMessage(fileId));

            if (!await WaitForFullAccess(filePath, cancellationToken))
            {
                return null;
            }

            _logger.Trace($"Combine file '{fileName}' parts.");

            // FileMode.Create truncates any existing combined file, so the output holds exactly
            // the concatenated parts.
            await using var destinationStream = new FileStream(filePath, FileMode.Create);
            foreach (var filePart in fileMetadata.Parts.OrderBy(x => x.Start))
            {
                var filePartBytes = await File.ReadAllBytesAsync(FilesHelper.GetPartPath(fileDirectory, fileName, filePart.Checksum), cancellationToken);
                await destinationStream.WriteAsync(filePartBytes, 0, filePartBytes.Length, cancellationToken);
            }

            // The player is told the file is ready, then every part is removed and only the
            // combined file and its metadata remain.
            _publisher.Publish(new FileReadyMessage(fileId));
            CleanFile(fileDirectory, fileName);
            _logger.Trace("Combine is done.");

            newDataDownloaded = true;
        }

        return new DownloadFileResult
               {
                   FilePath = filePath,
                   FileWasDownloaded = newDataDownloaded
               };
    }

    /// <summary>
    /// Fetches metadata for many files in one request to file storage.
    /// </summary>
    private async Task<FileDto[]> DownloadFilesMetadata(Guid[] filesIds, CancellationToken cancellationToken)
    {
        _logger.Trace("Download files metadata");
        return await _fileStorageClient.GetFileDtos(filesIds, cancellationToken);
    }

    /// <summary>
    /// Requests a one-element batch and picks the entry with the matching id, returning null when
    /// storage has none.
    /// </summary>
    public async Task<FileDto> DownloadFileMetadata(Guid fileId, CancellationToken cancellationToken)
    {
        _logger.Trace("Download file metadata '" + fileId + "'");
        var dtos = await _fileStorageClient.GetFileDtos([fileId], cancellationToken);
        return dtos.FirstOrDefault(x => x.Id == fileId);
    }

    /// <summary>
    /// Fetches each missing part with its own HTTP range request against the file's download url.
    /// Example: Start 0 and End 1048575 ask for 1,048,576 bytes, since range ends are inclusive. A
    /// part is saved only when its SHA-1 hex digest matches the expected checksum, so any part file
    /// on disk has passed that check.
    /// </summary>
    private async Task DownloadFilePartsAsync(string fileDirectory, string fileId, FileDto fileMetadata, DownloadFileProgress progress, CancellationToken cancellationToken)
    {
        var partsForDownload = fileMetadata.Parts.Where(x => !File.Exists(FilesHelper.GetPartPath(fileDirectory, fileId, x.Checksum))).ToArray();
        if (partsForDownload.Any())
        {
            foreach (var filePart in partsForDownload)
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(fileMetadata.DownloadUrl));

                request.Headers.Range = new RangeHeaderValue(filePart.Start, filePart.End);

                var response = await _filesClient.SendAsync(request, cancellationToken);

                await response.EnsureSuccessStatusCodeReadContent();

                Stream contentStream = await response.Content.ReadAsStreamAsync(cancellationToken);

                await using (contentStream)
                {
                    using (var hasher = SHA1.Create())
                    {
                        var hash = await hasher.ComputeHashAsync(contentStream, cancellationToken);
                        // Converts the hash to lowercase hex without dashes; the comparison below
                        // ignores case anyway.
                        var checksum = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                        if (checksum.Equals(filePart.Checksum, StringComparison.InvariantCultureIgnoreCase))
                        {
                            await using Stream fileStream = File.Create(FilesHelper.GetPartPath(fileDirectory, fileId, filePart.Checksum));
                            // The stream is rewound after hashing so the same bytes can be copied
                            // to the part file.
                            contentStream.Seek(0, SeekOrigin.Begin);
                            await contentStream.CopyToAsync(fileStream, cancellationToken);
                        }
                    }
                }

                // Progress counts every part attempted, including one rejected by the checksum.
                progress?.FilePartsOrMetadataDownloadedInc();
            }
        }
    }

    /// <summary>
    /// Deletes every file in the file's folder except the combined file and its metadata, which
    /// removes the parts after combining.
    /// </summary>
    private void CleanFile(string fileDirectory, string fileId)
    {
        var fileFolder = FilesHelper.GetFileFolder(fileDirectory, fileId);
        var filePath = FilesHelper.GetFilePath(fileDirectory, fileId, -1);
        var fileMetadataPath = FilesHelper.GetFileMetadataPath(fileDirectory, fileId);
        var removedFiles = Directory.GetFiles(fileFolder).Where(x => !x.Equals(filePath, StringComparison.InvariantCultureIgnoreCase) &&
                                                                     !x.Equals(fileMetadataPath, StringComparison.InvariantCultureIgnoreCase));
        foreach (var file in removedFiles)
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// The id parameter carries the id of whatever content type is passed, not only projects.
    /// </summary>
    private void OnContentUpdated(ContentType contentType, Guid projectId)
    {
        ContentUpdated?.Invoke(this, new ContentUpdatedEventArgs(contentType, projectId));
    }

    /// <summary>
    /// Waits until the file can be opened exclusively, so the player no longer holds it. Returns
    /// true at once when the file does not exist, otherwise retries every 500 ms for up to 10
    /// seconds, about 20 attempts, and returns false on timeout.
    /// </summary>
    private async Task<bool> WaitForFullAccess(string fullPath, CancellationToken cancellationToken)
    {
        _logger.Trace("Wait for file access from OS.");

        if (!File.Exists(fullPath))
        {
            return true;
        }

        _logger.Trace("File is in use...");

        var timeOut = 10_000; // in milliseconds
        var start = DateTime.UtcNow;
        while ((DateTime.UtcNow - start).TotalMilliseconds < timeOut)
        {
            try
            {
                // FileShare.None succeeds only when no other handle is open; an IOException means
                // the file is still in use and another try follows.
                await using var fs = new FileStream(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 100);
                fs.ReadByte();
                return true;
            }
            catch (IOException) { }

            await RALDATIA.Common.Extensions.TaskExtensions.DelayWithTry(500, cancellationToken);
        }

        _logger.Error("Cannot get access to the file: " + fullPath);

        return false;
    }

    /// <summary>
    /// Cancels the worker loop and any downloads using the shared token, then releases the token
    /// source.
    /// </summary>
    public void Dispose()
    {
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }
}

/*
 * Defines a download queue that takes projects, playlists, show boards, way findings, single
 * files, previews and cleanup work, and hands items out one at a time through TryDequeue. Progress
 * is reported through the DownloadProgressChanged event, and IsContentDownloading lets callers ask
 * whether a given content item is still in progress.
 */
using RALDATIA.Agent.Shared.Models;
using GalraNo.Common.Domain.Enums;
using System;

namespace RALDATIA.Agent.GalraNoClient.Services.Interfaces
{
    public interface IDownloadQueue
    {
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        void AddToQueueAllProjectsToDownload();

        void CheckAddToQueueProjectToDownload(Guid projectId);

        /// <summary>
        /// downloadedAction defaults to null, so callers may leave out a completion callback.
        /// </summary>
        void AddFilesToDownloadQueue(Guid[] filesIds, Action downloadedAction = null);

        void CheckAndAddFileToDownloadQueue(Guid fileId);

        void AddProjectToDownloadQueue(Guid id);

        void AddPlaylistToDownloadQueue(Guid id);

        void AddShowBoardToDownloadQueue(Guid id);

        void AddWayFindingToDownloadQueue(Guid id, Action downloadedAction = null);

        void AddAllPlaylistsToDownloadQueue();

        void AddAllShowBoardsToDownloadQueue();

        void AddAllWayFindingsToDownloadQueue();

        void AddCleanupToDownloadQueue();

        void AddPreviewContentToDownloadQueue(ContentType contentType, Guid contentId, Guid previewId);

        void AddWayFindingsToDownloadQueue(Guid[] wayFindingsIds, Action downloadedAction = null);

        bool TryDequeue(out ItemToDownload item);

        void ResetQueue();

        bool IsContentDownloading(ContentType contentType, Guid contentId);

        void RemoveProgressItem(Guid id);
    }
}

/*
 * Keeps a first-in-first-out queue of content items to download and turns their progress into one
 * DownloadProgressChanged event. Add methods wrap ids into ItemToDownload entries, skipping the
 * preview id and items already waiting; a consumer calls TryDequeue, which records the taken item
 * as current so IsContentDownloading also covers it. Each item's progress object is kept by
 * ProgressId until RemoveProgressItem or ResetQueue, and any change recomputes totals over all of
 * them. Bulk file and way-finding adds attach a completion callback to the last id, or run cleanup
 * and the callback at once when the list is empty.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.GalraNoClient.Services
{
    public class DownloadQueue : IDownloadQueue
    {
        /// <summary>
        /// The last item taken by TryDequeue; it becomes null when a dequeue finds the queue empty
        /// and when ResetQueue runs.
        /// </summary>
        private ItemToDownload _currentItemToDownload;
        private readonly ConcurrentQueue<ItemToDownload> _itemsToDownload = new ConcurrentQueue<ItemToDownload>();
        /// <summary>
        /// Keyed by ProgressId; entries stay after their item leaves the queue, so finished items
        /// keep counting in the totals until removed.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IDownloadProgress> _downloadContentProgress = new ConcurrentDictionary<Guid, IDownloadProgress>();
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ICleanupService _cleanupService;

        public DownloadQueue(IDeviceInfoProvider deviceInfoProvider, ICleanupService cleanupService)
        {
            _deviceInfoProvider = deviceInfoProvider;
            _cleanupService = cleanupService;
        }

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        /// <summary>
        /// Projects not reported in use by the device are ignored.
        /// </summary>
        public void CheckAddToQueueProjectToDownload(Guid projectId)
        {
            if (_deviceInfoProvider.GetProjectsIdsInUse().Contains(projectId))
            {
                AddProjectToDownloadQueue(projectId);
            }
        }

        public void AddProjectToDownloadQueue(Guid id)
        {
            AddContentToDownloadQueue(ContentType.Project, id);
        }

        public void AddPlaylistToDownloadQueue(Guid id)
        {
            AddContentToDownloadQueue(ContentType.Playlist, id);
        }

        public void AddShowBoardToDownloadQueue(Guid id)
        {
            AddContentToDownloadQueue(ContentType.ShowBoard, id);
        }

        public void AddWayFindingToDownloadQueue(Guid id, Action downloadedAction = null)
        {
            AddContentToDownloadQueue(ContentType.WayFinding, id, downloadedAction);
        }

        private void AddContentToDownloadQueue(ContentType contentType, Guid id, Action downloadedAction = null)
        {
            // Preview ids are never queued here. Duplicates are checked only against waiting
            // items, not the one in progress, and check-then-enqueue is not atomic. An item
            // carrying a callback is queued even when it is already waiting.
            if (id != Constants.PreviewContentId && (downloadedAction != null || _itemsToDownload.All(x => x.Type != ItemToDownload.Map(contentType) || x.Id != id)))
            {
                // A null preview id marks ordinary content, as opposed to
                // AddPreviewContentToDownloadQueue.
                AddItemToDownloadQueue(new ItemToDownload(contentType, id, null, downloadedAction));
            }
        }

        private void AddItemToDownloadQueue(ItemToDownload item)
        {
            _itemsToDownload.Enqueue(item);
            // Every progress change of this item re-fires the aggregate event; a repeated
            // ProgressId replaces the earlier dictionary entry.
            item.DownloadProgress.Changed += OnDownloadProgressItemChanged;
            _downloadContentProgress[item.ProgressId] = item.DownloadProgress;
            // Fired right away so listeners see the new maximum before any download starts.
            FireDownloadProgressChanged();
        }

        private void AddFileToDownloadQueue(Guid fileId, Action downloadedAction = null)
        {
            AddContentToDownloadQueue(ContentType.File, fileId, downloadedAction);
        }

        public void AddAllPlaylistsToDownloadQueue()
        {
            var playlists = _deviceInfoProvider.GetPlaylistsIdsInUse();
            if (playlists.Any())
            {
                foreach (var playlist in playlists)
                {
                    AddPlaylistToDownloadQueue(playlist);
                }
            }
        }

        public void AddAllShowBoardsToDownloadQueue()
        {
            var showBoards = _deviceInfoProvider.GetShowBoardsIdsInUse();
            if (showBoards.Any())
            {
                foreach (var showBoard in showBoards)
                {
                    AddShowBoardToDownloadQueue(showBoard);
                }
            }
        }

        public void AddCleanupToDownloadQueue()
        {
            // A fresh Guid each time means cleanup items are never deduplicated, and they skip the
            // preview and duplicate checks.
            AddItemToDownloadQueue(new ItemToDownload(ItemToDownload.ItemType.Cleanup, Guid.NewGuid()));
        }

        public void CheckAndAddFileToDownloadQueue(Guid fileId)
        {
            // The file is recorded on the device before it is queued, and the record happens even
            // when the queue skips it as a duplicate.
            _deviceInfoProvider.AddDownloadedFile(fileId);
            AddFileToDownloadQueue(fileId);
        }

        public void AddToQueueAllProjectsToDownload()
        {
            var projects = _deviceInfoProvider.GetProjectsIdsInUse();
            foreach (var project in projects)
            {
                AddProjectToDownloadQueue(project);
            }
        }

        public void AddFilesToDownloadQueue(Guid[] filesIds, Action downloadedAction = null)
        {
            if (filesIds.Any())
            {
                // Only the last id gets the callback. When ids repeat, the callback attaches to
                // the first matching id, which is queued even if it is already waiting.
                var last = filesIds.Last();
                foreach (var file in filesIds)
                {
                    // Worked case: ids a, b, a with a callback; last is a, so the first a takes
                    // the callback and is queued, b is queued without one, and the second a finds
                    // the first waiting and is skipped.
                    var action = file == last ? downloadedAction : null;
                    if (file == last) downloadedAction = null;
                    AddFileToDownloadQueue(file, action);
                }
            }
            else
            {
                // An empty list means no files are wanted: cleanup runs and the callback fires
                // synchronously on this thread.
                _cleanupService.CleanFiles();
                downloadedAction?.Invoke();
            }
        }

        public void AddAllWayFindingsToDownloadQueue()
        {
            var wayFindings = _deviceInfoProvider.GetWayFindingsIdsInUse();
            AddWayFindingsToDownloadQueue(wayFindings);
        }

        public void AddWayFindingsToDownloadQueue(Guid[] wayFindingsIds, Action downloadedAction = null)
        {
            if (wayFindingsIds.Any())
            {
                var last = wayFindingsIds.Last();
                foreach (var wayFinding in wayFindingsIds)
                {
                    var action = wayFinding == last ? downloadedAction : null;
                    if (wayFinding == last) downloadedAction = null;
                    AddWayFindingToDownloadQueue(wayFinding, action);
                }
            }
            else
            {
                // Way-findings and files are both cleaned before the callback runs.
                _cleanupService.CleanWayFindings();
                _cleanupService.CleanFiles();
                downloadedAction?.Invoke();
            }
        }

        public void AddPreviewContentToDownloadQueue(ContentType contentType, Guid contentId, Guid previewId)
        {
            // Preview items go straight in, bypassing the preview-id filter and the duplicate
            // check.
            AddItemToDownloadQueue(new ItemToDownload(contentType, contentId, previewId));
        }

        public bool TryDequeue(out ItemToDownload item)
        {
            // Dequeues directly into the field so IsContentDownloading sees the item as current as
            // soon as it leaves the queue.
            var res = _itemsToDownload.TryDequeue(out _currentItemToDownload);
            item = _currentItemToDownload;
            return res;
        }

        /// <summary>
        /// Only the current item and the progress entries are cleared; items still waiting stay
        /// queued, and the event reports zero totals.
        /// </summary>
        public void ResetQueue()
        {
            _currentItemToDownload = null;
            _downloadContentProgress.Clear();
            FireDownloadProgressChanged();

        }

        private void FireDownloadProgressChanged()
        {
            // The first argument is the sum of maximums: two items with maximums 10 and 5 and
            // values 4 and 5 report 15 and 9.
            var index = _downloadContentProgress.Sum(x => x.Value.GetMaximum());
            var value = _downloadContentProgress.Sum(x => x.Value.GetValue());
            DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(index, value));
        }

        public bool IsContentDownloading(ContentType contentType, Guid contentId)
        {
            // Unsupported types return false before Map is reached.
            if (!ItemToDownload.IsDownloadingSupported(contentType))
            {
                return false;
            }

            var itemToDownloadType = ItemToDownload.Map(contentType);
            if (_itemsToDownload.Any(i => i.Type == itemToDownloadType && i.Id == contentId))
            {
                return true;
            }

            // Checks the item in progress too, since it is no longer in the queue.
            return _currentItemToDownload != null && _currentItemToDownload.Type == itemToDownloadType && _currentItemToDownload.Id == contentId;
        }

        private void OnDownloadProgressItemChanged(object sender, EventArgs e)
        {
            FireDownloadProgressChanged();
        }

        /// <summary>
        /// Removal does not fire the event; the lower totals show up on the next progress change or
        /// add.
        /// </summary>
        public void RemoveProgressItem(Guid id)
        {
            _downloadContentProgress.TryRemove(id, out _);
        }
    }
}

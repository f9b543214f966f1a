/*
 * Describes one queued download job: its kind, its id, an optional preview id, a progress tracker
 * chosen by kind, and an optional callback. The two Map overloads convert between ItemType and the
 * domain ContentType. Cleanup has no ContentType counterpart, so Map(ItemType.Cleanup) throws, and
 * a cleanup job can only come from the ItemType constructor. IsDownloadingSupported accepts
 * exactly the cases that Map(ContentType) handles, so callers can check a content type first and
 * avoid the exception.
 */
using RALDATIA.Agent.GalraNoClient.Services.DownloadProgress;
using RALDATIA.Agent.Shared.Interfaces;
using System;

namespace RALDATIA.Agent.GalraNoClient.Services
{
    public class ItemToDownload
    {
        /// <summary>
        /// Cleanup is the only member with no ContentType counterpart, which is why the
        /// ContentType-based Map and constructor cannot produce it.
        /// </summary>
        public enum ItemType
        {
            File,
            Project,
            Playlist,
            ShowBoard,
            WayFinding,
            Cleanup
        }

        public ItemToDownload(ItemType type, Guid id, Guid? previewId = null, Action downloadedAction = null)
        {
            Type = type;
            Id = id;
            PreviewId = previewId;
            // Each job gets its own fresh tracker, chosen from Type. An undefined ItemType value
            // makes the constructor throw.
            DownloadProgress = CreateDownloadProgress(Type);
            DownloadedAction = downloadedAction;
        }

        /// <summary>
        /// Content types that Map does not handle throw here, before any job exists.
        /// </summary>
        public ItemToDownload(GalraNo.Common.Domain.Enums.ContentType type, Guid id, Guid? previewId = null, Action downloadedAction = null) : this(Map(type), id, previewId, downloadedAction) { }

        public ItemType Type { get; }
        public Guid Id { get; }
        public Guid? PreviewId { get; }
        /// <summary>
        /// The preview id is used when one is given. Example: Id X with PreviewId P reports
        /// progress under P, and with no preview it reports under X.
        /// </summary>
        public Guid ProgressId => PreviewId ?? Id;
        public IDownloadProgress DownloadProgress { get; }
        public Action DownloadedAction { get; }

        public static ItemType Map(GalraNo.Common.Domain.Enums.ContentType contentType)
        {
            switch (contentType)
            {
                case GalraNo.Common.Domain.Enums.ContentType.Project:
                    return ItemType.Project;
                case GalraNo.Common.Domain.Enums.ContentType.Playlist:
                    return ItemType.Playlist;
                case GalraNo.Common.Domain.Enums.ContentType.ShowBoard:
                    return ItemType.ShowBoard;
                case GalraNo.Common.Domain.Enums.ContentType.File:
                    return ItemType.File;
                case GalraNo.Common.Domain.Enums.ContentType.WayFinding:
                    return ItemType.WayFinding;
                default:
                    // Any content type outside these five ends up here. IsDownloadingSupported
                    // returns false for exactly these values.
                    throw new Exception("Not supported");
            }
        }

        /// <summary>
        /// Whether the download queue handles this content type, i.e. whether Map accepts it.
        /// </summary>
        public static bool IsDownloadingSupported(GalraNo.Common.Domain.Enums.ContentType contentType)
        {
            switch (contentType)
            {
                case GalraNo.Common.Domain.Enums.ContentType.Project:
                case GalraNo.Common.Domain.Enums.ContentType.Playlist:
                case GalraNo.Common.Domain.Enums.ContentType.ShowBoard:
                case GalraNo.Common.Domain.Enums.ContentType.File:
                case GalraNo.Common.Domain.Enums.ContentType.WayFinding:
                    return true;
                default:
                    return false;
            }
        }

        public static GalraNo.Common.Domain.Enums.ContentType Map(ItemType contentType)
        {
            switch (contentType)
            {
                case ItemType.Project:
                    return GalraNo.Common.Domain.Enums.ContentType.Project;
                case ItemType.Playlist:
                    return GalraNo.Common.Domain.Enums.ContentType.Playlist;
                case ItemType.ShowBoard:
                    return GalraNo.Common.Domain.Enums.ContentType.ShowBoard;
                case ItemType.File:
                    return GalraNo.Common.Domain.Enums.ContentType.File;
                case ItemType.WayFinding:
                    return GalraNo.Common.Domain.Enums.ContentType.WayFinding;
                default:
                    throw new Exception("Not supported");
            }
        }

        private static IDownloadProgress CreateDownloadProgress(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.File:
                    return new DownloadFileProgress();
                case ItemType.Project:
                    return new DownloadProjectProgress();
                case ItemType.Playlist:
                    return new DownloadPlaylistProgress();
                case ItemType.ShowBoard:
                    return new DownloadShowBoardProgress();
                case ItemType.WayFinding:
                    return new DownloadWayFindingProgress();
                case ItemType.Cleanup:
                    return new CleanupProgress();
                default:
                    // Reached only for a value outside the defined ItemType members, since all six
                    // members have a case above.
                    throw new Exception("Not supported");
            }
        }
    }
}

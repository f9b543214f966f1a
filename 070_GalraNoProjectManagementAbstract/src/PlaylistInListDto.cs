/*
 * A playlist summary used for lists, and the element type of ContentFolderContentDto.Playlists. It
 * carries the name, description, status, owning company as a Guid, change time, preview file and
 * image URL, item count, total duration, and link and share flags.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PlaylistInListDto : IContentFolderContentItemDto, IModelWithId
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ProjectStatus Status { get; set; }

        public Guid CompanyId { get; set; }

        public DateTime ModifiedDate { get; set; }

        public Guid? PreviewFileId { get; set; }

        public string PreviewImageDownloadUrl { get; set; }

        public int ItemsCount { get; set; }

        public long TotalDuration { get; set; }

        public bool IsLink { get; set; }

        public bool IsShared { get; set; }
    }
}

/*
 * A show board summary used for lists, and the element type of ContentFolderContentDto.ShowBoards.
 * It carries the name, description, status, owning company as a Guid, change time, aspect ratio,
 * preview file and image URL, and link and share flags, but no items.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ProjectManagement.Domain.Shared;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ShowBoardInListDto : IContentFolderContentItemDto, IModelWithId
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ProjectStatus Status { get; set; }

        public Guid CompanyId { get; set; }

        public DateTime ModifiedDate { get; set; }

        public AspectRatio AspectRatio { get; set; }

        public Guid? PreviewFileId { get; set; }

        public string PreviewImageDownloadUrl { get; set; }

        public bool IsLink { get; set; }

        public bool IsShared { get; set; }
    }
}

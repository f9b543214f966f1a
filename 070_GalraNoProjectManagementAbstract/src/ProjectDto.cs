/*
 * Full description of a project: identity, text fields, status, owner and audit data, resolution,
 * languages, preview image, lock and rollback state, link and share flags, and id arrays for the
 * files, folders, way findings, credentials, receptions and other projects it references.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ProjectDto : IContentFolderContentItemDto, IModelWithId
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public ProjectStatus Status { get; set; }
        /// <summary>
        /// CompanyId and CreatedBy are strings here, while PlaylistInListDto and ShowBoardInListDto
        /// hold CompanyId as a Guid.
        /// </summary>
        public string CompanyId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public ProjectResolutionDto Resolution { get; set; }
        public string DefaultLanguage { get; set; }
        public string[] Languages { get; set; }
        public Guid[] Files { get; set; }
        public Guid[] FoldersIds { get; set; }
        public Guid[] WayFindingsIds { get; set; }
        public Guid[] CredentialsIds { get; set; }
        public Guid[] ReceptionsIds { get; set; }
        public Guid[] ProjectsIds { get; set; }
        public Guid? PreviewImageId { get; set; }
        public string PreviewImageDownloadUrl { get; set; }
        public int ConfigStructureVersion { get; set; }
        public bool Locked { get; set; }
        public bool CanRollback { get; set; }
        public bool IsLink { get; set; }
        public bool IsShared { get; set; }

        public bool CanEdit { get; set; }
    }
}

/*
 * Read-only view of an item in a content folder: name, description, optional folder and preview
 * file, modification date and status.
 */
using GalraNo.Common.Domain.Entities;
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.ProjectManagement.Domain.Shared.Interfaces
{
    public interface IContentFolderContentItem : ICompanyEntity, ICreatedByEntity
    {
        string Name { get; }

        string Description { get; }

        Guid? ContentFolderId { get; }

        DateTime ModifiedDate { get; }

        Guid? PreviewFileId { get; }

        ProjectStatus Status { get; }

    }
}

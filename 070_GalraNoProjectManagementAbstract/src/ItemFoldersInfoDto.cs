/*
 * Holds an item's own optional folder id plus a set of shared folder ids.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public sealed class ItemFoldersInfoDto
    {
        public Guid? FolderId { get; set; }

        public Guid[] SharedFolderIds { get; set; }
    }
}

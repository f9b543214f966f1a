/*
 * Folder entry from OneDrive with string ids, the drive it belongs to, its parent, a description
 * and a flag for child folders.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models.OneDrive
{
    public sealed class OneDriveFolderDto
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public string Description { get; set; }
        public string DriveId { get; set; }
        public string ParentId { get; set; }
        public bool HasChildlren { get; set; }
    }
}

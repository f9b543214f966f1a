/*
 * Holds one folder's contents as arrays of subfolders, playlists, show boards and projects, plus a
 * separate total item count.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentFolderContentDto
    {
        public Guid Id { get; set; }

        public ContentFolderDto[] Folders { get; set; }

        public PlaylistInListDto[] Playlists { get; set; }

        public ShowBoardInListDto[] ShowBoards { get; set; }

        public ProjectDto[] Projects { get; set; }

        public long TotalItems { get; set; }
    }
}

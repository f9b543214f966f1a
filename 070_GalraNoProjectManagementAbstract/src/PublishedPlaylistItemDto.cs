/*
 * A PlaylistItemDto with the id of its parent playlist item added.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PublishedPlaylistItemDto : PlaylistItemDto
    {
        public Guid ParentPlaylistItemId { get; set; }
    }
}

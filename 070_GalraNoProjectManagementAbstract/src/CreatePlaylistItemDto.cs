/*
 * Adds the content type and id of the item to place in a playlist to the shared item settings.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class CreatePlaylistItemDto : PlaylistItemProperties
    {
        public ContentType ContentType { get; set; }

        public Guid ContentId { get; set; }
    }
}

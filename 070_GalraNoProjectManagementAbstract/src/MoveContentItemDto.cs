/*
 * Names one content item by its id and type, together with the destination folder id.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class MoveContentItemDto
    {
        public Guid ItemId { get; set; }
        public Guid DestinationFolderId { get; set; }
        public ContentType ContentType { get; set; }
    }
}

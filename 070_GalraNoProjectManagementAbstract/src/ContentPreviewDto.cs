/*
 * Gives one content item's preview as a URL and an optional preview file id, keyed by content id
 * and type.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentPreviewDto
    {
        public Guid ContentId { get; set; }
        public ContentType ContentType { get; set; }
        public string PreviewUrl { get; set; }
        public Guid? PreviewFileId { get; set; }
    }
}

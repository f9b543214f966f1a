/*
 * Carries a content item's id, type, title and optional preview file id; the empty constructor
 * leaves all four at their defaults, the other sets them in one call.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentInfoDto
    {
        public ContentInfoDto(){}

        public ContentInfoDto(Guid id, ContentType type, string title, Guid? previewFileId)
        {
            Id = id;
            Type = type;
            Title = title;
            PreviewFileId = previewFileId;
        }

        public Guid Id { get; set; }
        public ContentType Type { get; set; }
        public string Title { get; set; }
        public Guid? PreviewFileId { get; set; }
    }
}

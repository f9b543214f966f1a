/*
 * Content reference with a title and preview and thumbnail URLs, implementing
 * IContentModelWithUrls; the two-argument constructor sets only type and id and leaves the title
 * and URLs null.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.Common.Models.Dto
{
    public class ContentWithUrls : IContentModelWithUrls
    {
        public Guid ContentId { get; set; }
        public ContentType ContentType { get; set; }
        public string ContentTitle { get; set; }
        public string ContentPreviewUrl { get; set; }
        public string ContentThumbnailUrl { get; set; }

        public ContentWithUrls()
        { }

        public ContentWithUrls(ContentType contentType, Guid contentId)
        {
            ContentId = contentId;
            ContentType = contentType;
        }
    }
}

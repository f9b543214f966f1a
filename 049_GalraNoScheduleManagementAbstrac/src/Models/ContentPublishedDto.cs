/*
 * Pairs a content item with an array of parent content items, the same arguments ContentPublished
 * takes.
 */
using GalraNo.Common.Models.Dto;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ContentPublishedDto
    {
        public ContentItemDto ContentItem { get; set; }

        public ContentItemDto[] ParentContentItems { get; set; }
    }
}

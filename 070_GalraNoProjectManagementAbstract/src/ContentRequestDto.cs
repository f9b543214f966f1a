/*
 * Identifies one content item by its id and content type.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentRequestDto
    {
        public Guid Id { get; set; }
        public ContentType Type { get; set; }
    }
}

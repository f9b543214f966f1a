/*
 * Identifies content to preview by its content type and id.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class StartPreviewRequestDto
    {
        public ContentType ContentType { get; set; }

        public Guid ContentId { get; set; }
    }
}

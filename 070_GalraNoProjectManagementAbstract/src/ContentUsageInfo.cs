/*
 * Reports whether the content item with this id and type is used; the second constructor sets all
 * three fields at once.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class ContentUsageInfo
    {
        public ContentUsageInfo(){}

        public ContentUsageInfo(Guid id, ContentType type, bool used)
        {
            Id = id;
            Type = type;
            Used = used;
        }
        public Guid Id { get; set; }
        public ContentType Type { get; set; }
        public bool Used { get; set; }
    }
}

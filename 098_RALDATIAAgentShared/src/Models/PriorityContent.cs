/*
 * Content to play with priority: its id and type, an optional start date, an all-groups flag and
 * whether closing is allowed.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class PriorityContent
    {
        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public DateTime? StartPlayDate { get; set; }

        public bool IsAllGroups { get; set; }

        public bool AllowClosing { get; set; }
    }
}

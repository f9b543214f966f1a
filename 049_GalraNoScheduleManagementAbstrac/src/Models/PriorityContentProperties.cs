/*
 * Base fields shared by priority content: name, group targeting, content reference, closing
 * permission and tags.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class PriorityContentProperties
    {
        public string Name { get; set; }

        /// <summary>
        /// Sits beside GroupIds; nothing in this type ties the two together.
        /// </summary>
        public bool IsAllGroups { get; set; }

        public Guid[] GroupIds { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public bool AllowClosing { get; set; }

        public string[] Tags { get; set; }
    }
}

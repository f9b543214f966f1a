/*
 * List-row view of priority content: its name and state, group targeting as an all-groups flag
 * plus group id and name arrays, and the referenced content's id, type and title. It implements
 * IContentModel and IModelWithId, so code written against those interfaces can take it.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class PriorityContentInListDto : IContentModel, IModelWithId
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public PriorityContentState State { get; set; }

        public bool IsAllGroups { get; set; }

        public Guid[] GroupIds { get; set; }

        public string[] GroupNames { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentTitle { get; set; }
    }
}

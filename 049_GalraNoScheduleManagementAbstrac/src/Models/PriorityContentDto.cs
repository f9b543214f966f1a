/*
 * Priority content as returned, made of the shared PriorityContentProperties fields plus its id
 * and state.
 */
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class PriorityContentDto : PriorityContentProperties
    {
        public Guid Id { get; set; }

        public PriorityContentState State { get; set; }
    }
}

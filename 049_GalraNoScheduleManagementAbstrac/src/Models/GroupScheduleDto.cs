/*
 * Links a group, by id and name, to a schedule and flags whether it plays priority content.
 */
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class GroupScheduleDto
    {
        public Guid Id { get; set; }

        public Guid GroupId { get; set; }

        public string GroupName { get; set; }

        /// <summary>
        /// Held as a string, unlike the Guid ids beside it.
        /// </summary>
        public string ScheduleId { get; set; }

        public bool PlaysPriorityContent { get; set; }
    }
}

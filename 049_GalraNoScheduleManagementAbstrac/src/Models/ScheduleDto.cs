/*
 * Schedule summary of id, name and status; ScheduleWithScreenSaverDto builds on it.
 */
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ScheduleDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public ScheduleStatus Status { get; set; }
    }
}

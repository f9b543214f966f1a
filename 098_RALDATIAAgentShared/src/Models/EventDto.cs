/*
 * Plain settable record of an event: id, title, start and end times, visit type and the id of its
 * creator.
 */
using System;

namespace RALDATIA.Agent.Shared.Models
{
    public class EventDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public DateTime EventStart { get; set; }
        public DateTime EventEnd { get; set; }
        public VisitTypeDto VisitType { get; set; }
        public Guid CreatedBy { get; set; }
    }
}

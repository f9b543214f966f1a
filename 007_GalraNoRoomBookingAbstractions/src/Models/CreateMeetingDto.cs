/*
 * Extends MeetingProperties with a company, a reserved flag and string assets for creation. The
 * copying constructor fills only the base fields, leaving these, rooms, resources and host at
 * their defaults.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class CreateMeetingDto : MeetingProperties
    {
        public CreateMeetingDto(MeetingPropertiesBase source) : base(source)
        {
        }

        public CreateMeetingDto()
        {
        }

        public Guid? CompanyId { get; set; }
        public bool Reserved { get; set; }
        public Dictionary<string, string> Assets { get; set; }
    }
}

/*
 * Adds room ids, resource quantities and a host to the base meeting fields;
 * IMeetingsClient.UpdateMeeting takes this shape, and the create and import types extend it.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingProperties : MeetingPropertiesBase
    {
        public Guid[] RoomsIds { get; set; }
        public UpdateMeetingResourceDto[] Resources { get; set; }
        public MeetingHostDto Host { get; set; }

        public MeetingProperties(MeetingPropertiesBase source) : base(source)
        {
        }

        public MeetingProperties()
        {
        }
    }
}

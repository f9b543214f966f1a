/*
 * Adds string assets to MeetingProperties for updates; the copying constructor copies only the
 * base fields.
 */
using System.Collections.Generic;
using GalraNo.Common.Domain.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class UpdateMeetingDto : MeetingProperties
    {
        public UpdateMeetingDto(MeetingPropertiesBase source) : base(source)
        {
        }

        public UpdateMeetingDto()
        {
        }

        public Dictionary<string, string> Assets { get; set; }
    }
}

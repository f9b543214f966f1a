/*
 * Names a resource by id with a count, as used in MeetingProperties.Resources.
 */
using System;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class UpdateMeetingResourceDto
    {
        public Guid ResourceId { get; set; }
        public int Number { get; set; }
    }
}

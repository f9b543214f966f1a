/*
 * Holds a room summary with its meetings, as IRoomsAgentClient.GetRoomsWithMeetings returns it.
 */
using System;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class RoomWithMeetingsDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? ImageId { get; set; }
        public string ThumbnailUrl { get; set; }
        public int? MaxCapacity { get; set; }
        public RoomMeetingDto[] Meetings { get; set; }
    }
}

/*
 * Carries the meeting summary listed under a room: id, times, additional info, reserved flag,
 * status and category.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class RoomMeetingDto
    {
        public Guid Id { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public string AdditionalInfo { get; set; }
        public bool Reserved { get; set; }
        public MeetingStatus Status { get; set; }
        public Guid? CategoryId { get; set; }
    }
}

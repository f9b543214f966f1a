/*
 * Extends PageQuery with the room, location and search arguments that IMeetingsClient.GetMeetings
 * takes separately.
 */
using System;
using GalraNo.Common.Models;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingsListParamsDto : PageQuery
    {
        public Guid[] FilterRoomIds { get; set; }
        public Guid[] FilterLocationIds { get; set; }
        public string Search { get; set; }
    }
}

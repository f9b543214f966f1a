/*
 * Wraps the meeting items sent to IMeetingsClient.ImportMeetings.
 */
using GalraNo.RoomBooking.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Models.Meetings
{
    public sealed class ImportMeetingsDto
    {
        public MeetingImportedItem[] ImportItems { get; set; }
    }
}

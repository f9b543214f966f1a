/*
 * Carries a full meeting as IMeetingsClient.GetMeeting and FindMeeting return it: the base
 * properties plus ids, status, host, source system, rooms, resources, assets and audit fields.
 * Unlike MeetingInListDto, its assets map strings to strings, and it has a created date but no
 * Modified flag.
 */
using System;
using System.Collections.Generic;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingDto : MeetingPropertiesBase
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public MeetingStatus Status { get; set; }
        public bool Hidden { get; set; }
        public MeetingHostDto Host { get; set; }
        public SourceSystem SourceSystem { get; set; }
        public string ChangeKey { get; set; }
        public RoomDto[] Rooms { get; set; }
        public MeetingResourceDto[] Resources { get; set; }
        public bool Reserved { get; set; }
        public string ErrorMessage { get; set; }
        public Dictionary<string, string> Assets { get; set; }
        public Guid ModifiedBy { get; set; }
        public string ModifiedByFullName { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}

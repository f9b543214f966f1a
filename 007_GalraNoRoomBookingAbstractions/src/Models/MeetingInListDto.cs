/*
 * Carries a meeting as paged lists return it: base properties plus ids, status, host, source
 * system, rooms, resources, audit fields and a Modified flag. Its assets map each key to an
 * AssetValueDto rather than a string, and it has no created date. GetAllMeetings builds its filter
 * conditions from the CompanyId, StartDateTime, EndDateTime and Status property names.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingInListDto : MeetingPropertiesBase, IModelWithId
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public Guid CreatedBy { get; set; }
        public MeetingStatus Status { get; set; }
        public bool Hidden { get; set; }
        public MeetingHostDto Host { get; set; }
        public SourceSystem SourceSystem { get; set; }
        public string ChangeKey { get; set; }
        public RoomDto[] Rooms { get; set; }
        public MeetingResourceDto[] Resources { get; set; }
        public bool Reserved { get; set; }
        public string ErrorMessage { get; set; }
        public Dictionary<string, AssetValueDto> Assets { get; set; }
        public bool Modified { get; set; }

        public Guid ModifiedBy { get; set; }
        public string ModifiedByFullName { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}

/*
 * Holds the editable room fields shared by RoomDto and UpdateRoomDto: name, description, image,
 * capacity, sync settings, location, seating arrangements, equipment, tags, categories, service
 * email, room type and booking options.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class RoomProperties
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid? ImageId { get; set; }
        public int? MaxCapacity { get; set; }
        
        public bool SyncEnabled { get; set; }
        public SyncType SyncType { get; set; }
        public string ExternalId { get; set; }

        /// <summary>
        /// LocationId is a non-nullable Guid, so an unset value is Guid.Empty.
        /// </summary>
        public Guid LocationId { get; set; }
        public SeatingArrangementType[] SeatingArrangements { get; set; }
        public bool AllowCatering { get; set; }
        public bool Expandable { get; set; }
        public Guid[] EquipmentIds { get; set; }
        public string[] Tags { get; set; }
        public Guid[] CategoriesIds { get; set; }
        public bool UseServiceEmail { get; set; }
        public string ServiceEmail { get; set; }
        public RoomType RoomType { get; set; }
        public bool AllowMultiBooking { get; set; }
        public string MeetingsType { get; set; }
    }
}

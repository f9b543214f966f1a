/*
 * Holds the editable resource fields; it has no type, currency or modification time, and
 * ResourceCreateDto adds the type.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class ResourceUpdateDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public ResourceStatus Status { get; set; }
        public Guid? ImageFileId { get; set; }
        public decimal? Price { get; set; }
        public int? MaxQuantityPerRoom { get; set; }
    }
}

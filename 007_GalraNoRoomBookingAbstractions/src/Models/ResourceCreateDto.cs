/*
 * Adds the resource type, which ResourceUpdateDto lacks, to the editable resource fields.
 */
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class ResourceCreateDto : ResourceUpdateDto
    {
        public ResourceType ResourceType { get; set; }
    }
}

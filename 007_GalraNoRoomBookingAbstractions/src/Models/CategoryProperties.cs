/*
 * Holds the editable category fields: name, description and status, without id or modification
 * time.
 */
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class CategoryProperties
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public ResourceStatus Status { get; set; }
    }
}

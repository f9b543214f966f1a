/*
 * Wraps an array of tag strings.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class TagsDto
    {
        public string[] Values { get; set; }
    }
}

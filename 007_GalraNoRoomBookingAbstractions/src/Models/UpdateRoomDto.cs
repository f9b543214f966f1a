/*
 * Adds nothing to RoomProperties; it names the shape used for room updates.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class UpdateRoomDto : RoomProperties
    {
    }
}

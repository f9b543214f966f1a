/*
 * Adds nothing to PersonProperties; it names the shape that IPersonsClient.AddPerson takes.
 */
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class CreatePersonDto : PersonProperties
    {
    }
}

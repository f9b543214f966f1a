/*
 * Pairs a booking room's Guid id with its name; EventDto lists these in BookingsRooms.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class BookingRoom
{
    public Guid Id { get; set; }

    public string Name { get; set; }
}

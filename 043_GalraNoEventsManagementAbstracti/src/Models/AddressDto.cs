/*
 * Address split into id, building, floor and room parts, all of them strings, including Id.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddressDto
{
    public string Id { get; set; }

    public string Building { get; set; }

    public string Floor { get; set; }

    public string Room { get; set; }
}

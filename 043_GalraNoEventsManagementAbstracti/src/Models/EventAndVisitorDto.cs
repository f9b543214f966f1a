/*
 * Bundles an event and a visitor with a card id and a checked-in flag.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventAndVisitorDto
{
    public EventDto Event { get; set; }

    public VisitorDto Visitor { get; set; }

    public string CardId { get; set; }

    public bool IsCheckedIn { get; set; }
}

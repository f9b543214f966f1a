/*
 * Links an event-visitor record id to full event and visitor objects plus a PIN code and card id.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventVisitorInternalDto
{
    public Guid Id { get; set; }

    public EventDto Event { get; set; }

    public VisitorDto Visitor { get; set; }

    public string PinCode { get; set; }

    public string CardId { get; set; }
}

/*
 * Pairs event and visitor Guids with the EventStatus of that event.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventVisitorStatusIdsDto
{
    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }

    public EventStatus EventStatus { get; set; }
}

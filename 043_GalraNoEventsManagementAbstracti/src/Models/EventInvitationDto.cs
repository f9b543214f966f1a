namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Data for sending an event invitation to one visitor, including that visitor's PIN code.
/// </summary>
public class EventInvitationDto
{
    public EventDto Event { get; set; }

    public VisitorDto Visitor { get; set; }

    public string VisitorPinCode { get; set; }
}

namespace RALDATIA.Agent.Shared.Models;

/// <summary>
/// A card to verify for the visit described by the event.
/// </summary>
public class CardVerificationRequest
{
    public string Card { get; set; }
    public EventDto Event { get; set; }
}

/*
 * Manual check-in of one visitor by Guid, with a card id string.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ManualCheckInData
{
    public string CardId { get; set; }

    public Guid VisitorId { get; set; }
}

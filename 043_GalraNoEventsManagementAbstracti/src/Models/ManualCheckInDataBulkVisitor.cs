/*
 * One entry of a bulk manual check-in: a card id string and a visitor Guid.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class ManualCheckInDataBulkVisitor
{
    public string CardId { get; set; }

    public Guid VisitorId { get; set; }
}

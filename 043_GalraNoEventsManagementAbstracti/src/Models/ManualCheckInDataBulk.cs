/*
 * Bulk manual check-in: one event id shared by every listed visitor entry.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class ManualCheckInDataBulk
{
    public Guid EventId { get; set; }

    public ManualCheckInDataBulkVisitor[] VisitorData { get; set; }
}

/*
 * Bulk manual check-out of several visitor Guids from one event.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class ManualCheckOutDataBulk
{
    public Guid EventId { get; set; }

    public Guid[] VisitorIds { get; set; }
}

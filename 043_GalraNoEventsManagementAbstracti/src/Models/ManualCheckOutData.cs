/*
 * Manual check-out naming only the visitor's Guid, with no card id.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ManualCheckOutData
{
    public Guid VisitorId { get; set; }
}

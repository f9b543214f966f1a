/*
 * Request pairing an event id and a visitor id as non-nullable Guids.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class GetLatestEventAndVisitorDto
{
    public Guid EventId { get; set; }
		
    public Guid VisitorId { get; set; }
}

/*
 * Minimal event shape: title, description, and start and end as non-nullable DateTime values.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class BaseEventDto
{
	public string Title{ get; set; }

	public string Description { get; set; }

	public DateTime EventStart { get; set; }

	public DateTime EventEnd { get; set; }
}

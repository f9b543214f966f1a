/*
 * Same shared way-finding fields as creation, reused as the update payload.
 */
namespace GalraNo.WayFinding.Abstractions.Models
{
	public class UpdateWayFindingDto : WayFindingPropertiesDto
	{ }
}

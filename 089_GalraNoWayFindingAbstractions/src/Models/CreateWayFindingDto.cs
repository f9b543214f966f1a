/*
 * Reuses the shared way-finding fields unchanged as the creation payload.
 */
namespace GalraNo.WayFinding.Abstractions.Models
{
	public class CreateWayFindingDto : WayFindingPropertiesDto
	{ }
}

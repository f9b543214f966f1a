/*
 * Adds no members, so its shape is exactly the shape of VisitorPropertiesDto.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class UpdateVisitorDto : VisitorPropertiesDto
{
}

/*
 * Area with identity: adds a Guid Id to the fields inherited from AreaProperties.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AreaDto : AreaProperties
{
    public Guid Id { get; set; }
}

/*
 * Carries only the new name for a rename request.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class RenameDto
{
    public string Name { get; set; }
}

/*
 * Create request adding an optional company id and an imported flag to UpdateContactDto.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class CreateContactDto : UpdateContactDto
{
    public Guid? CompanyId { get; set; }

    public bool Imported { get; set; }
}

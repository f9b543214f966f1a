/*
 * Batch import of contacts with a DeleteAbsentEntities flag.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ImportContactsDto
{
    public ImportContactDto[] Contacts { get; set; }

    public bool DeleteAbsentEntities { get; set; }
}

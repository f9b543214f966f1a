/*
 * Import request holding just the source file's Guid.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ImportFromFileDto
{
    public Guid FileId { get; set; }
}

/*
 * Wraps the array of history entries for a visitor document.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorDocumentHistoryDto
{
    public VisitorDocumentHistoryItemDto[] Items { get; set; }
}

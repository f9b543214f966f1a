/*
 * Extends VisitorHistoryDto with an integer RowNumber and keeps all inherited fields.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class NumberedVisitorHistoryDto : VisitorHistoryDto
{
    public int RowNumber { get; set; }
}

/*
 * Reports whether the form with FormId is in use.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class FormUsageDto
{
    public Guid FormId { get; set; }

    public bool IsUsed { get; set; }
}

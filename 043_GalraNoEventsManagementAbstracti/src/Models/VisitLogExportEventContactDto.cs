namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Contact (host) of the event in a VisitLogExportDto row.
/// </summary>
public class VisitLogExportEventContactDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }
}

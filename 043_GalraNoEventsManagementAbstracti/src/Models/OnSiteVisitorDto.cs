namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// A visitor currently on site; OnSiteVisitorExportDto adds the event name.
/// </summary>
public class OnSiteVisitorDto
{
    public Guid Id { get; set; }
}

/*
 * Create request extending EventProperties with an optional company id and a visit type given by
 * optional id, name and short name.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class CreateEventDto : EventProperties
{
    public Guid? CompanyId { get; set; }

    public Guid? VisitTypeId { get; set; }
    
    public string VisitTypeName { get; set; }
    
    public string VisitTypeShortName { get; set; }
}

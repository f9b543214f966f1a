/*
 * Editable fields of an area, tied to a location by LocationId and carrying device code strings
 * and a muster-station flag.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AreaProperties
{
    public string Name { get; set; }

    public string Description { get; set; }

    public Guid LocationId { get; set; }

    public string[] DeviceCodes { get; set; }
    
    public bool MusterStation{ get; set; }
}

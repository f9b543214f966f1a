/*
 * Editable location fields: name, address, time zone, description, and four Guid role-id arrays
 * for viewing visits, editing visits, viewing visit history and viewing the wait list.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class LocationProperties
{
    public string Name { get; set; }

    public string Address { get; set; }

    public string TimeZone { get; set; }

    public string Description { get; set; }
    
    public Guid[] ViewVisitRoleIds { get; set; }
    
    public Guid[] EditVisitRoleIds { get; set; }
    
    public Guid[] ViewVisitHistoryRoleIds { get; set; }
    
    public Guid[] ViewWaitListRoleIds { get; set; }
}

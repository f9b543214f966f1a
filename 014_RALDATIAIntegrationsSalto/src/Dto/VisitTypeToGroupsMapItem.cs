/*
 * Settings entry mapping a visit type short name to the access-level ids SaltoManager assigns for
 * it.
 */
namespace RALDATIA.Integrations.Salto.Dto;

public class VisitTypeToGroupsMapItem
{
    public string VisitTypeShortName { get; set; } = "";
    public int[] GroupsIds { get; set; } = [];
}

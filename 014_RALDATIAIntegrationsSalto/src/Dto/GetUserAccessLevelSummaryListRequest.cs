/*
 * Request body for listing access levels; SaltoClient always sends it with the default empty
 * FilterCriteria.
 */
namespace RALDATIA.Integrations.Salto.Dto;

public class GetUserAccessLevelSummaryListRequest
{
    public string FilterCriteria { get; set; } = "";
}

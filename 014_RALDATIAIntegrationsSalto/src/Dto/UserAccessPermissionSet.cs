/*
 * Typed shape of a user's permission set, with an optional timetable and access-level list. The
 * update path edits the AccessLevelList node of the user JSON directly.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Salto.Dto;

public class UserAccessPermissionSet
{
    [JsonPropertyName("$type")] public string Type { get; init; } = "Salto.Services.Web.Model.Dto.Cardholders.Users.UserAccessPermissionSet";
    public LocationFunctionPermissionSet? LocationFunctionPermissionSet { get; set; } = null;
    public List<AccessLevelSummaryAndPeriod>? AccessLevelList { get; set; } = null;
}

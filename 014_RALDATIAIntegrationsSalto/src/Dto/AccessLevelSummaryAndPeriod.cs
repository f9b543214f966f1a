/*
 * Wraps one access level with an optional validity window for the user update. The fixed "$type"
 * value is serialized as a JSON type discriminator next to the level and period.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Salto.Dto;

public class AccessLevelSummaryAndPeriod
{
    [JsonPropertyName("$type")] public string Type { get; init; } = "Salto.Services.Web.Model.Dto.Generic.SummaryAndPeriod<Salto.Services.Web.Model.Dto.AccessLevels.Base.AccessLevelSummary>";
    [JsonPropertyName("UsePeriod")] public bool UsePeriod { get; set; }
    [JsonPropertyName("AccessObject")] public UserAccessLevelSummary? AccessObject { get; set; } = null;
    [JsonPropertyName("Period")] public Period? Period { get; set; } = null;
}

/*
 * One access level as listed by the remote API. SaltoManager matches Id against configured group
 * ids, and the whole object is sent back inside AccessLevelSummaryAndPeriod. Type, ExtId and
 * Partition stay raw JSON nodes.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Salto.Dto;

public class UserAccessLevelSummary
{
    /// <summary>
    /// Named TypeField because the Type property already maps to the JSON "Type" field.
    /// </summary>
    [JsonPropertyName("$type")] public string TypeField { get; init; } = "Salto.Services.Web.Model.Dto.AccessLevels.UserAccessLevels.UserAccessLevelSummary";
    [JsonPropertyName("Id")] public int Id { get; set; }
    [JsonPropertyName("Type")] public JsonNode? Type { get; set; } = null;
    [JsonPropertyName("ExtId")] public JsonNode? ExtId { get; set; } = null;
    [JsonPropertyName("Partition")] public JsonNode? Partition { get; set; } = null;
    [JsonPropertyName("Name")] public string? Name { get; set; } = null;
}

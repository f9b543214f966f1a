/*
 * Validity window of one access level, serialized with its fixed "$type" discriminator;
 * UpdateUserAccessLevels fills both ends from the caller's start and end.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Salto.Dto;

public class Period
{
    [JsonPropertyName("$type")] public string Type { get; init; } = "Salto.Services.Web.Model.Dto.Generic.Period";
    [JsonPropertyName("StartDate")] public DateTime StartDate { get; set; }
    [JsonPropertyName("EndDate")] public DateTime EndDate { get; set; }
}

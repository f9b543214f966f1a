/*
 * Flags telling the remote API which user relations to return or update; GetUserByIdCommon sets
 * Data and Zones, and UpdateUserAccessLevels sets only AccessLevels.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Salto.Dto;

public class UserRelationSet
{
    [JsonPropertyName("$type")] public string Type { get; init; } = "Salto.Services.Web.Model.Dto.Cardholders.Users.UserRelationSet";
    [JsonPropertyName("Data")] public bool Data { get; set; }
    [JsonPropertyName("Zones")] public bool Zones { get; set; }
    [JsonPropertyName("AccessLevels")] public bool AccessLevels { get; set; }
}

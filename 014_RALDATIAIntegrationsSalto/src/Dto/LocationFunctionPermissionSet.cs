/*
 * Permission-set fragment with a fixed type discriminator and an untyped timetable. The timetable
 * is kept as a JsonNode so its shape need not be modelled.
 */
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Salto.Dto;

public class LocationFunctionPermissionSet
{
    [JsonPropertyName("$type")] public string Type { get; init; } = "Salto.Services.Web.Model.Dto.Cardholders.Users.LocationFunctionPermissionSet";
    public JsonNode? CardholderTimetable { get; set; } = null;
}

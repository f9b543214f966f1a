/*
 * Body of the UpdateUser call: the user as fetched (Old), the edited copy (Current) and the
 * relation flags naming what changed; the constructor sets all three.
 */
using RALDATIA.Common;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.Salto.Dto;

public class UpdateUserRequest
{
    public UpdateUserRequest(JsonNode old, JsonNode current, UserRelationSet updateRelations)
    {
        Old = old;
        Current = current;
        UpdateRelations = updateRelations;
    }

    public JsonNode Old { get; set; }
    public JsonNode Current { get; set; }
    public UserRelationSet UpdateRelations { get; set; }
}

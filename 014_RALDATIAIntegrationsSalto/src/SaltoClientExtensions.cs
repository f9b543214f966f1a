/*
 * Builds two composite calls for the manager: fetching a user with data and zones, and rewriting
 * that user's access-level list. The update sends both the original user JSON and an edited deep
 * copy, with relation flags limited to access levels.
 */
using RALDATIA.Integrations.Salto.Dto;
using GalraNo.Common.Client;
using GalraNo.Common.Client.Extensions;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.Salto;

public static class SaltoClientExtensions
{
    public static async Task<JsonNode> GetUserByIdCommon(this ISaltoClient client, int userId, CancellationToken cancellationToken)
    {
        var returnRelations = new UserRelationSet
        {
            Data = true,
            Zones = true
        };
        var request = new GetUserByIdRequest(returnRelations)
        {
            UserId = userId,
            ReturnFingerprintIdAndNames = true,
        };
        return await client.GetUserById(request, cancellationToken);
    }

    public static async Task UpdateUserAccessLevels(this ISaltoClient client, JsonNode old, UserAccessLevelSummary[] accessLevels, DateTime start, DateTime end, CancellationToken cancellationToken)
    {
        // Going through a string makes an independent copy, so editing current leaves old exactly
        // as the server returned it.
        var current = JsonNode.Parse(old.ToJsonString())!;
        var updateRelations = new UserRelationSet { AccessLevels = true };

        // Every level gets the same start and end.
        var accessLevelList = accessLevels.Select(x => new AccessLevelSummaryAndPeriod
        {
            AccessObject = x,
            Period = new Period { StartDate = start, EndDate = end },

        }).ToArray();
        // The new list replaces the user's existing access-level list instead of merging with it.
        current["AccessPermissionSet"]!["AccessLevelList"] = JsonSerializer.SerializeToNode(accessLevelList);

        var request = new UpdateUserRequest(old, current, updateRelations);
        // Serialized with the same JSON options the HTTP client extensions use.
        var data = JsonSerializer.SerializeToNode(request, HttpClientExtensions.GetJsonOptions());
        if (data == null)
        {
            throw new InvalidOperationException("Cannot serialize to JsonNode.");
        }

        await client.UpdateUser(data, cancellationToken);
    }
}

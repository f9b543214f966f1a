/*
 * Raw calls to the remote user API: fetch a user as JSON, post an updated user, and list all
 * access levels. Composite helpers sit in SaltoClientExtensions.
 */
using RALDATIA.Integrations.Salto.Dto;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.Salto;

public interface ISaltoClient
{
    Task<JsonNode> GetUserById(GetUserByIdRequest request, CancellationToken cancellationToken);

    Task UpdateUser(JsonNode data, CancellationToken cancellationToken);

    Task<UserAccessLevelSummary[]> GetUserAccessLevelSummaryList(CancellationToken cancellationToken);
}

/*
 * Contract for the login and end-user creation calls; the manager depends on it, while the token
 * service builds the concrete client.
 */
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.ExtremeCloudIq.Dto;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.ExtremeCloudIq;

public interface IExtremeCloudIqClient
{
    Task<TokenDto> GetToken(string username, string password, CancellationToken cancellationToken);

    Task<CreateEndUserResponse> CreateEndUser(JsonNode data, CancellationToken cancellationToken);
}

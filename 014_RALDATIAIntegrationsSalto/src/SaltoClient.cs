/*
 * Thin wrapper over HttpClient that posts to the remote RPC endpoints. SaltoManager.RegisterTypes
 * sets up this client with token auth, base-address rewriting and body logging. GetUserById
 * returns the user as a JsonNode, so fields with no matching class stay intact through to
 * UpdateUser.
 */
using RALDATIA.Integrations.Salto.Dto;
using GalraNo.Common.Client;
using GalraNo.Common.Client.Extensions;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.Salto;

public class SaltoClient : ISaltoClient
{
    private readonly HttpClient _httpClient;

    public SaltoClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<JsonNode> GetUserById(GetUserByIdRequest request, CancellationToken cancellationToken)
    {
        // The reply is read as a string and parsed here; a null body or a JSON null literal both
        // end in an InvalidOperationException, not a null node.
        var receivedJsonString = await _httpClient.Post<string>("rpc/GetUserById", request, cancellationToken);
        if (receivedJsonString == null)
        {
            throw new InvalidOperationException("GetUserById return null");
        }

        var parsedNode = JsonNode.Parse(receivedJsonString);
        if (parsedNode == null)
        {
            throw new InvalidOperationException("Parse result return null");
        }

        return parsedNode;
    }

    public async Task UpdateUser(JsonNode data, CancellationToken cancellationToken)
    {
        await _httpClient.Post("rpc/UpdateUser", data, cancellationToken);
    }

    public async Task<UserAccessLevelSummary[]> GetUserAccessLevelSummaryList(CancellationToken cancellationToken)
    {
        return await _httpClient.Post<UserAccessLevelSummary[]>("rpc/GetUserAccessLevelSummaryList", new GetUserAccessLevelSummaryListRequest(), cancellationToken);
    }
}

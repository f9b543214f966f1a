/*
 * Thin typed HTTP client over two endpoints: it posts a login request or an end-user creation
 * payload through the Post extension and returns the deserialized body.
 */
using System.Net.Http;
using System.Text.Json.Nodes;
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.ExtremeCloudIq.Dto;
using GalraNo.Common.Client.Extensions;

namespace RALDATIA.Integrations.ExtremeCloudIq;

public class ExtremeCloudIqClient : IExtremeCloudIqClient
{
    private readonly HttpClient _httpClient;

    public ExtremeCloudIqClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<TokenDto> GetToken(string username, string password, CancellationToken cancellationToken)
    {
        return await _httpClient.Post<TokenDto>("login", new GetTokenRequest(username, password), cancellationToken);
    }

    /// <summary>
    /// The JSON payload is passed through unchanged, so its shape comes entirely from the
    /// configured template the manager fills in.
    /// </summary>
    public async Task<CreateEndUserResponse> CreateEndUser(JsonNode data, CancellationToken cancellationToken)
    {
        return await _httpClient.Post<CreateEndUserResponse>("endusers", data, cancellationToken);
    }
}

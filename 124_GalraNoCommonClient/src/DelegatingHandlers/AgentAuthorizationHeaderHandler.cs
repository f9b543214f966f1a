using System.Net.Http.Headers;
using GalraNo.Common.Client.Services;

namespace GalraNo.Common.Client.DelegatingHandlers;

/// <summary>
/// Sends the request as the agent: Bearer token from <see cref="IAgentTokenProvider"/>.
/// Without a registered provider, or with an empty token, the request goes out unchanged.
/// </summary>
public class AgentAuthorizationHeaderHandler : DelegatingHandler
{
    private readonly IAgentTokenProvider _tokenProvider;

    public AgentAuthorizationHeaderHandler(IAgentTokenProvider tokenProvider = null)
    {
        _tokenProvider = tokenProvider;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var token = _tokenProvider == null ? null : await _tokenProvider.GetToken(cancellationToken);
        if (!string.IsNullOrEmpty(token))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        return await base.SendAsync(request, cancellationToken);
    }
}

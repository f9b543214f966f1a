using GalraNo.Common.Client.Services;

namespace GalraNo.Common.Client.DelegatingHandlers;

/// <summary>
/// Sends the request with the API key from <see cref="IApiKeyProvider"/> in the
/// <see cref="ApiKeyHeader"/> header. Without a provider or key the request goes out unchanged.
/// </summary>
public class ApiKeyAuthorizationHeaderHandler : DelegatingHandler
{
    public const string ApiKeyHeader = "X-API-KEY";

    private readonly IApiKeyProvider _apiKeyProvider;

    public ApiKeyAuthorizationHeaderHandler(IApiKeyProvider apiKeyProvider = null)
    {
        _apiKeyProvider = apiKeyProvider;
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var apiKey = _apiKeyProvider?.GetApiKey();
        if (!string.IsNullOrEmpty(apiKey))
        {
            request.Headers.Remove(ApiKeyHeader);
            request.Headers.TryAddWithoutValidation(ApiKeyHeader, apiKey);
        }

        return base.SendAsync(request, cancellationToken);
    }
}

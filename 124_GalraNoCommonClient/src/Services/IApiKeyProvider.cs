namespace GalraNo.Common.Client.Services;

/// <summary>
/// API key of external callers; read by <see cref="DelegatingHandlers.ApiKeyAuthorizationHeaderHandler"/>.
/// </summary>
public interface IApiKeyProvider
{
    string GetApiKey();
}

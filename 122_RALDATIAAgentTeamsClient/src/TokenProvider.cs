using Microsoft.Kiota.Abstractions.Authentication;

namespace RALDATIA.Agent.TeamsClient;

/// <summary>
/// Hands the same fixed token to every request and never refreshes it.
/// </summary>
public class TokenProvider : IAccessTokenProvider
{
    private readonly string _token;

    public string Token => _token;

    public TokenProvider(string token)
    {
        _token = token;
        // A null host list sets no host restriction, so the token is offered to any request URI.
        AllowedHostsValidator = new AllowedHostsValidator(null);
    }

    // Implement the method from IAccessTokenProvider that a BaseBearerTokenAuthenticationProvider uses
    public Task<string> GetAuthorizationTokenAsync(Uri uri,
        Dictionary<string, object>? additionalAuthenticationContext = null,
        CancellationToken cancellationToken = default)
    {
        // The uri and context arguments are ignored; every request gets the token given to the
        // constructor.
        var token = _token;
        return Task.FromResult(token);
    }

    // Implement the property from IAccessTokenProvider that a BaseBearerTokenAuthenticationProvider uses
    public AllowedHostsValidator AllowedHostsValidator { get; }
}

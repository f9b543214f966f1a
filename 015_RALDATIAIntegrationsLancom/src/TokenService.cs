/*
 * Provides the token for authenticated requests by wrapping the stored API secret as an access
 * token with the API key name as its type.
 */
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.Lancom.Interfaces;

namespace RALDATIA.Integrations.Lancom;

public class TokenService : TokenServiceBase, ILancomTokenService
{

    private readonly IOptionsProvider _optionsProvider;

    public TokenService(IOptionsProvider optionsProvider)
    {
        _optionsProvider = optionsProvider;
    }

    /// <summary>
    /// No login request is made; the cached secret is returned as the token with a fixed ExpiresIn
    /// of 3600.
    /// </summary>
    protected override async Task<TokenDto> DoLogin(CancellationToken cancellationToken)
    {
        var secret = await _optionsProvider.GetSecret(cancellationToken);
        var token = new TokenDto
        {
            AccessToken = secret,
            TokenType = Constants.ApiKeyName,
            ExpiresIn = 3600,
        };
        return token;
    }
}

/*
 * Attaches the token service's current token to each request. If the server answers 401 or 403, it
 * forces a renewal and resends the same request once with the new header. The second response is
 * returned whatever its status.
 */
using System.Net;
using System.Net.Http.Headers;

namespace RALDATIA.Integrations.Common;

public class TokenAuthHandler<TTokenService> : DelegatingHandler
    where TTokenService : ITokenService
{
    private readonly TTokenService _tokenService;

    public TokenAuthHandler(TTokenService tokenService)
    {
        _tokenService = tokenService;
    }

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        var token = await _tokenService.GetToken(cancellationToken);

        request.Headers.Authorization =
            new AuthenticationHeaderValue(token.TokenType, token.AccessToken);

        var response =
            await base.SendAsync(request, cancellationToken);

        if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
        {
            // The rejected response is disposed here because only the retry's response reaches the
            // caller.
            response.Dispose();

            // With TokenServiceBase, this call skips the expiry check, so a fresh login happens
            // even when the cached token still looks valid.
            token = await _tokenService.RefreshToken(cancellationToken);

            request.Headers.Authorization =
                new AuthenticationHeaderValue(token.TokenType, token.AccessToken);

            response = await base.SendAsync(request, cancellationToken);
        }

        return response;
    }
}

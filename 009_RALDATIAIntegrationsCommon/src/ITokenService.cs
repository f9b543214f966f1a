/*
 * Contract for getting, forcibly renewing and clearing the cached token that TokenAuthHandler
 * attaches.
 */
namespace RALDATIA.Integrations.Common;

public interface ITokenService
{
    Task<TokenDto> GetToken(CancellationToken cancellationToken);
    Task<TokenDto> RefreshToken(CancellationToken cancellationToken);
    void ResetToken();
}

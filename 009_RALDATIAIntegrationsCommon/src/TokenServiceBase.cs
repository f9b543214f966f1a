/*
 * Caches a token from the subclass's DoLogin and renews it when the token is missing or within 60
 * seconds of expiry. Renewal runs under a one-slot semaphore that rechecks staleness inside, so
 * callers waiting at the same moment cause a single login. RefreshToken clears the expiry first,
 * so its recheck always logs in.
 */
namespace RALDATIA.Integrations.Common;

public abstract class TokenServiceBase : ITokenService
{
    private TokenDto? _token;
    private DateTimeOffset _expiresAt = DateTimeOffset.MinValue;
    private readonly SemaphoreSlim _lock = new(1, 1);

    protected abstract Task<TokenDto?> DoLogin(CancellationToken cancellationToken);

    public async Task<TokenDto> GetToken(CancellationToken cancellationToken)
    {
        if (NeedsRefresh())
            await RefreshTokenInternal(cancellationToken);

        return _token!;
    }

    public async Task<TokenDto> RefreshToken(CancellationToken cancellationToken)
    {
        _expiresAt = DateTimeOffset.MinValue;

        await RefreshTokenInternal(cancellationToken);

        return _token!;
    }

    private async Task RefreshTokenInternal(CancellationToken cancellationToken)
    {
        await _lock.WaitAsync(cancellationToken);
        try
        {
            if (!NeedsRefresh())
                return;

            SetToken(await DoLogin(cancellationToken));
        }
        finally
        {
            _lock.Release();
        }
    }

    private void SetToken(TokenDto? tokenDto)
    {
        _token = tokenDto ?? throw new InvalidOperationException("Cannot get token.");

        // A zero or negative lifetime is rejected, but by then _token has already been replaced.
        if (_token.ExpiresIn <= 0)
            throw new InvalidOperationException("Token expiration time is not set.");

        _expiresAt = DateTimeOffset.UtcNow.AddSeconds(_token.ExpiresIn);
    }

    public void ResetToken()
    {
        // Clearing the token alone is enough because NeedsRefresh treats a null token as stale.
        _token = null;
    }

    /// <summary>
    /// For example, with ExpiresIn 3600, renewal starts 3540 seconds after SetToken.
    /// </summary>
    private bool NeedsRefresh() =>
        _token is null ||
        _expiresAt == DateTimeOffset.MinValue ||
        DateTimeOffset.UtcNow >= _expiresAt.AddSeconds(-60);
}

/*
 * Keeps a JWT access token for talking to the platform usable by exchanging a stored refresh token
 * for new tokens shortly before the access token expires. RequestTokensIfNecessary obtains the
 * first token pair for a device when no refresh token is stored yet. Init runs one check and then
 * starts a background loop that repeats the check every minute until the cancellation token given
 * to Init is cancelled. Every check shares the cached parse state (_parsedToken, _refreshTokenAt)
 * and runs through the same lock object, and each newly obtained access token is published through
 * the AccessToken property.
 */
using RALDATIA.Common;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Services
{
    /// <summary>
    /// Менеджер связи
    /// </summary>
    public class CommunicationDataManager : ObservableObject, ICommunicationDataProvider, ICommunicationDataManager
    {
        private readonly ILogger<CommunicationDataManager> _logger;

        /// <summary>
        /// Set by Init and read by the background loop; before Init runs it holds the default
        /// token, which is never cancelled.
        /// </summary>
        private CancellationToken _cancellationToken;

        /// <summary>
        /// Makes the missing-refresh-token error appear once per gap: it is set when that error is
        /// logged and cleared as soon as a refresh token is found again.
        /// </summary>
        private bool _noRefreshTokenReported;

        public CommunicationDataManager(
            Lazy<IDeviceManagementClient> deviceManagementClient,
            IRefreshTokenStorage refreshTokenStorage,
            ILogger<CommunicationDataManager> logger
        )
        {
            _deviceManagementClient = deviceManagementClient;
            _refreshTokenStorage = refreshTokenStorage;
            _logger = logger;
        }

        private readonly Lazy<IDeviceManagementClient> _deviceManagementClient;
        private readonly IRefreshTokenStorage _refreshTokenStorage;

        #region AccessToken

        /// <summary>
        /// Guid - идентификатор устройства
        /// </summary>
        public Guid DeviceId { get; set; }

        /// <summary>
        /// bool - признак онлайн-режима работы приложения
        /// </summary>
        public bool IsApplicationOnlineMode { get; set; }

        /// <summary>
        /// bool - признак, что клиент может связываться с платформой
        /// </summary>
        public bool CanCommunicateToPlatform => IsApplicationOnlineMode && DeviceId != Guid.Empty;

        /// <summary>
        /// The current access token, empty until one is obtained; both token paths assign it
        /// through the base class's SetProperty.
        /// </summary>
        public string AccessToken
        {
            get => _accessToken;
            set => SetProperty(ref _accessToken, value);
        }

        private string _accessToken = "";
        /// <summary>
        /// _parsedToken is the access token that _refreshTokenAt was last derived from;
        /// DateTime.MinValue in _refreshTokenAt means the refresh time is unknown, which makes the
        /// next check attempt a refresh.
        /// </summary>
        private string _parsedToken = "";
        private DateTime _refreshTokenAt = DateTime.MinValue;
        private readonly SemaphoreSlim _refreshTokenLock = AsyncLock.CreateLockObject();

        /// <summary>
        /// The first check is awaited, so a refresh has been attempted before Init returns, while
        /// the loop is started without being awaited.
        /// </summary>
        public async Task Init(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;

            await TryGetTokens();

            // Passing the token to Task.Run only keeps the loop from starting if it is already
            // cancelled; later cancellation is seen by CheckTokens through the field.
            _ = Task.Run(CheckTokens, cancellationToken);
        }

        public async Task RequestTokensIfNecessary(Guid deviceId)
        {
            DeviceId = deviceId;

            // A new pair is fetched only when no refresh token is stored; otherwise the periodic
            // check keeps the existing one alive. Failures are logged and swallowed, leaving the
            // state unchanged.
            if (string.IsNullOrEmpty(_refreshTokenStorage.RefreshToken))
            {
                try
                {
                    var tokens = await _deviceManagementClient.Value.RequestTokens(deviceId);

                    // A response without a refresh token is ignored, so a later call can try
                    // again.
                    if (tokens != null && !string.IsNullOrEmpty(tokens.RefreshToken))
                    {
                        AccessToken = tokens.AccessToken;
                        _refreshTokenStorage.SetRefreshToken(tokens.RefreshToken);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error get tokens. Message: {Message}", e.Message);
                }
            }
        }

        private async Task CheckTokens()
        {
            try
            {
                while (!_cancellationToken.IsCancellationRequested)
                {
                    // The delay comes before the check because Init has already run the first one;
                    // cancelling during the delay throws OperationCanceledException, which ends
                    // the loop below.
                    await Task.Delay(TimeSpan.FromMinutes(1), _cancellationToken);

                    await TryGetTokens();
                }
            }
            catch (OperationCanceledException)
            {
                _logger.LogInformation("Token check loop canceled.");
            }
            catch (Exception e)
            {
                // Any other exception also ends the loop, and no further periodic checks happen
                // after it.
                _logger.LogCritical(e, "Fail check tokens. Message: {Message}", e.Message);
            }
        }

        private async Task TryGetTokens()
        {
            try
            {
                // Every check goes through AsyncLock.Lock with the one _refreshTokenLock object;
                // any exception from the client or the check is logged here and the next loop pass
                // simply tries again.
                await AsyncLock.Lock(_refreshTokenLock, CheckAccessTokenAndGetTokensIfNecessary);
            }
            catch (Exception e)
            {
                _logger.LogCritical(e, "Fail get tokens. Message: {Message}", e.Message);
            }
        }

        private async Task CheckAccessTokenAndGetTokensIfNecessary()
        {
            // The expiry is parsed again only when AccessToken has changed since the last parse,
            // for example after RequestTokensIfNecessary stored a token or after a short-lived
            // token was left unrecorded below.
            if (_parsedToken != AccessToken)
            {
                _refreshTokenAt = GetExpiration(AccessToken);

                // The refresh is planned three minutes before expiry, e.g. ValidTo 12:00 UTC gives
                // 11:57 UTC; the guard is needed because subtracting from DateTime.MinValue would
                // throw.
                if (_refreshTokenAt != DateTime.MinValue)
                    _refreshTokenAt = _refreshTokenAt.AddMinutes(-3);

                _parsedToken = AccessToken;
            }

            // A refresh is attempted when the expiry is unknown (empty, unreadable or exp-less
            // token) or the planned time has passed; UtcNow is used because ValidTo is in UTC.
            if (_refreshTokenAt == DateTime.MinValue || _refreshTokenAt < DateTime.UtcNow)
            {
                if (!string.IsNullOrEmpty(_refreshTokenStorage.RefreshToken))
                {
                    _noRefreshTokenReported = false;

                    var tokens = await _deviceManagementClient.Value.RefreshTokens(_refreshTokenStorage.RefreshToken);

                    if (tokens != null && !string.IsNullOrEmpty(tokens.RefreshToken))
                    {
                        AccessToken = tokens.AccessToken;
                        _refreshTokenStorage.SetRefreshToken(tokens.RefreshToken);

                        // Example: ExpiresIn 3600 seconds plans the next refresh 57 minutes from
                        // now, and since _parsedToken now matches, the JWT is not parsed again;
                        // with 300 or less, the next check derives the time from the token's own
                        // ValidTo instead.
                        if (tokens.ExpiresIn > 300)
                        {
                            //если до просрочки нового access токена осталось меньше 300 сек, он не записывается в _parsedToken и _refreshTokenAt,
                            //чтобы при следующей проверке был получен новый access токен
                            _parsedToken = AccessToken;
                            _refreshTokenAt = DateTime.UtcNow.AddSeconds(tokens.ExpiresIn).AddMinutes(-3);
                        }
                    }
                    else
                    {
                        // The stored refresh token stays unchanged, so the next check retries with
                        // it.
                        _logger.LogError("Fail get tokens. Message: token is null");
                    }
                }
                else
                {
                    if (!_noRefreshTokenReported)
                    {
                        _noRefreshTokenReported = true;

                        _logger.LogError("Cannot get access token. No refresh token");
                    }
                }
            }
        }

        /// <summary>
        /// Reads the exp claim without validating the token; returns DateTime.MinValue for an empty
        /// string, an unreadable token or one that is not a JwtSecurityToken, since the failing
        /// cast is caught as well.
        /// </summary>
        private DateTime GetExpiration(string tokenString)
        {
            if (string.IsNullOrEmpty(tokenString))
                return DateTime.MinValue;

            var handler = new JwtSecurityTokenHandler();

            JwtSecurityToken? token;

            try
            {
                token = (JwtSecurityToken)handler.ReadToken(tokenString);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error read token.");

                return DateTime.MinValue;
            }

            if (token == null)
            {
                _logger.LogError("Error get token expiration. Token is null.");
                return DateTime.MinValue;
            }

            // ValidTo is in UTC and is DateTime.MinValue when the token has no exp claim, which
            // the caller treats as an unknown expiry.
            return token.ValidTo;
        }

        #endregion
    }
}

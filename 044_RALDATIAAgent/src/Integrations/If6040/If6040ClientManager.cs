/*
 * Sends requests to an IF6040 server. Between calls it keeps the server URL, a credentials id, and
 * a token and cookie from a credentials management client. SendRequest reads the URL from device
 * variables, builds one HTTP client on first use, fetches a token if none is cached and makes the
 * call. On Unauthorized, or on an internal error that mentions a missing session, it invalidates
 * the token and retries once. Pub/sub messages clear the cached values: credential updates drop
 * the token and cookie, and device-variable changes also drop the URL, so the next request reloads
 * them.
 */
using RALDATIA.Agent.Shared.Interfaces;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Net.Http;
using Unity;

namespace RALDATIA.Agent.Integrations.If6040
{
    public class If6040ClientManager
    {
        private readonly IUnityContainer _serviceContainer;
        private readonly ILogger<If6040ClientManager> _logger;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private string? _url;
        private Guid _credentialsId;
        private string? _token;
        private string? _cookie;

        private If6040Client? _if6040Client;
        private ICredentialsManagementClient? _credentialsManagementClient;

        /// <summary>
        /// Each value is looked up under the if6040_* name first, then under the swm_* name.
        /// </summary>
        private const string If6040Url = "if6040_url";
        private const string If6040CredentialsId = "if6040_credential_id";
        private const string EnglishLanguageCode = "en";

        private static readonly string CredentialsIdVariableName = "swm_credential";
        private static readonly string If6040UrlVariableName = "swm_if6040_url";

        public If6040ClientManager(ILogger<If6040ClientManager> logger, IUnityContainer serviceContainer, IDeviceInfoProvider deviceInfoProvider, PubSub.ISubscriber subscriber)
        {
            _logger = logger;
            _serviceContainer = serviceContainer;
            _deviceInfoProvider = deviceInfoProvider;

            subscriber.Subscribe<Messages.CredentialsUpdatedMessage>(this, OnCredentialsUpdatedMessage);
            subscriber.Subscribe<Messages.DeviceVariablesChangedMessage>(this, OnDeviceVariablesChangedMessage);
        }

        public async Task<string> SendRequest(string request, CancellationToken cancellationToken)
        {
            ReadUrlIfNecessary();
            ResolveClient();

            // Because retry also needs attempt < 2, only the first failure is retried, so at most
            // two requests are sent.
            var attempt = 1;
            while (true)
            {
                // This runs on every pass, so a token cleared after a failed first try is fetched
                // again before the retry.
                await UpdateTokenIfNecessary(cancellationToken);

                try
                {
                    var result = await _if6040Client!.SendRequest(_url!, _token!, _cookie, request, cancellationToken);
                    return result;
                }
                catch (HttpRequestException e)
                {
                    // Example: a 500 whose message contains "No session with ID" on attempt 1 is
                    // retried. The same error on attempt 2, or a 404 on attempt 1, is rethrown.
                    var retry = (e.StatusCode == HttpStatusCode.Unauthorized || (e.StatusCode == HttpStatusCode.InternalServerError && e.Message.Contains("No session with ID"))) && attempt < 2;
                    if (retry)
                    {
                        _logger.LogWarning(e, "Error call id6040. Message: {Message}. Retry.", e.Message);
                        _token = null;
                        // The token is invalidated at the credentials service as well as locally
                        // before the loop asks for a new one.
                        await _credentialsManagementClient!.InvalidateToken(_credentialsId, cancellationToken);
                    }
                    else
                    {
                        _logger.LogError(e, "Error call id6040. Message: {Message}", e.Message);
                        // Other statuses, a second failure and exceptions other than
                        // HttpRequestException all reach the caller.
                        throw;
                    }
                }

                attempt++;
            }
        }

        private void ReadUrlIfNecessary()
        {
            // A cached URL stays in use until a device-variable change clears it.
            if (string.IsNullOrEmpty(_url))
            {
                _url = _deviceInfoProvider.GetDeviceVariableValue(If6040Url, EnglishLanguageCode);
            }

            if (string.IsNullOrEmpty(_url))
            {
                _url = _deviceInfoProvider.GetDeviceVariableValue(If6040UrlVariableName, EnglishLanguageCode);
            }

            if (string.IsNullOrEmpty(_url))
            {
                // SendRequest calls this first, so a missing URL throws before any client is built
                // or token requested.
                throw new InvalidOperationException($"IF6040 server url is not configured. Device variable '{If6040UrlVariableName}' or '{If6040Url}'");
            }
        }

        private async Task UpdateTokenIfNecessary(CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(_token))
            {
                _credentialsId = _deviceInfoProvider.TryGetDeviceVariableValueAsGuid(If6040CredentialsId);
                // Guid.Empty from the first lookup is taken to mean the variable is not set, so
                // the fallback name is read.
                if (_credentialsId == Guid.Empty)
                {
                    _credentialsId = _deviceInfoProvider.GetDeviceVariableValueAsGuid(CredentialsIdVariableName);
                }

                _logger.LogTrace("Request token");
                // The client is resolved on each token fetch and kept so SendRequest can
                // invalidate the token later.
                _credentialsManagementClient = _serviceContainer.Resolve<ICredentialsManagementClient>();
                var tokenData = await _credentialsManagementClient.GetToken(_credentialsId, cancellationToken);
                if (tokenData == null)
                {
                    throw new InvalidOperationException("Cannot get token");
                }

                // A null response and an empty token both throw and leave _token empty, so the
                // next call tries again.
                if (string.IsNullOrEmpty(tokenData.Token))
                {
                    throw new InvalidOperationException("Received token is null");
                }

                _token = tokenData.Token;
                // Cookie may be null and is passed on unchanged.
                _cookie = tokenData.Cookie;
            }
        }

        private void ResolveClient()
        {
            if (_if6040Client == null)
            {
                // With UseCookies off, the handler keeps no cookie container of its own, and the
                // cookie from the token data is passed in explicitly.
                var httpClient = new HttpClient(new HttpClientHandler { UseCookies = false });
                _if6040Client = new If6040Client(httpClient);
            }
        }

        private void OnCredentialsUpdatedMessage(Messages.CredentialsUpdatedMessage message)
        {
            // The URL and client are kept, and the credentials id is read again on the next token
            // fetch.
            _token = null;
            _cookie = null;
        }

        private void OnDeviceVariablesChangedMessage(Messages.DeviceVariablesChangedMessage message)
        {
            // A variable change may alter the URL or the credentials id, so all three cached
            // values are reset.
            _url = null;
            _token = null;
            _cookie = null;
        }
    }
}

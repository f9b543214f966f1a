/*
 * Resolves login settings for the remote API from a credentials record whose id is a device
 * variable, and serves them to TokenService and the base-address handler. The credentials are
 * loaded lazily and shared by GetLoginPayload and GetBaseAddress. The auth HTTP client is built
 * from the base URL on first use. Reset clears both caches, so the next call reloads the
 * credentials and builds a new client.
 */
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Integrations.Common;
using System.Security.Authentication;

namespace RALDATIA.Integrations.Salto;

public class OptionsProvider : IOptionsProvider, IBaseAddressProvider
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly ICredentialsManagementClient _credentialsClient;
    /// <summary>
    /// Loads the credentials lazily through GetSettings; Reset clears it, so the next read fetches
    /// them again.
    /// </summary>
    private readonly AsyncLazyWithCancellation<AuthData> _authDataFactory;
    /// <summary>
    /// Built on the first GetAuthHttpClient call from the base URL and cleared by Reset, so a
    /// changed URL gets a new client.
    /// </summary>
    private IHttpClient? _authHttpClient;

    private class AuthData
    {
        public AuthData(string userName, string password, string baseUrl)
        {
            UserName = userName;
            Password = password;
            BaseUrl = baseUrl;
        }

        public string UserName { get; }
        public string Password { get; }
        public string BaseUrl { get; }
    }

    public OptionsProvider(
        IDeviceInfoProvider deviceInfoProvider,
        ICredentialsManagementClient credentialsClient)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _credentialsClient = credentialsClient;
        _authDataFactory = new AsyncLazyWithCancellation<AuthData>(async c => await GetSettings(c));
    }

    public string AuthUrl => "oauth/connect/token";

    public async Task<KeyValuePair<string, string>[]> GetLoginPayload(CancellationToken cancellationToken)
    {
        var authData = await _authDataFactory.GetValueAsync(cancellationToken);
        // Password-grant form fields; per GetSettings, the credentials record's ClientId and
        // Secret serve as the user name and password here.
        var data = new List<KeyValuePair<string, string>>
        {
            new("client_id", "webapp"),
            new("grant_type", "password"),
            new("scope", "offline_access global"),
            new("username", authData.UserName),
            new("password", authData.Password)
        };
        return data.ToArray();
    }

    public virtual async Task<IHttpClient> GetAuthHttpClient(CancellationToken cancellationToken)
    {
        // ??= keeps the first client built; a new one is created only after Reset sets the field
        // back to null.
        var result = _authHttpClient ??= new HttpClientImplementation(await GetBaseAddress(cancellationToken));
        return result;
    }

    /// <summary>
    /// Serves the configured URL through IBaseAddressProvider, which
    /// BaseAddressHandler&lt;OptionsProvider&gt; uses for requests.
    /// </summary>
    public async Task<string> GetBaseAddress(CancellationToken cancellationToken)
    {
        var authData = await _authDataFactory.GetValueAsync(cancellationToken);
        return authData.BaseUrl;
    }

    /// <summary>
    /// Called by SaltoManager when device variables or credentials change.
    /// </summary>
    public void Reset()
    {
        _authDataFactory.Reset();
        _authHttpClient = null;
    }

    private async Task<AuthData> GetSettings(CancellationToken cancellationToken)
    {
        // The device variable holds the credentials record id. The record's ClientId, Secret and
        // Url become the user name, password and base URL, and a missing record throws with that
        // id in the message.
        var credentialsId = _deviceInfoProvider.GetDeviceVariableValueAsGuid("salto_credentials_id");
        var authData = await _credentialsClient.GetAuthData(credentialsId, cancellationToken) ?? throw new InvalidOperationException($"Error get auth data for credentials '{credentialsId}'.");
        return new AuthData(authData.ClientId, authData.Secret, authData.Url);
    }
}

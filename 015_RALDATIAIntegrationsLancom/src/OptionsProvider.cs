/*
 * Supplies the voucher API settings from device variables and the credentials service. The secret
 * and the base URL are fetched together once through an async lazy value and reused until Reset
 * clears it. The request template and the validity offset are read fresh from device variables on
 * each call. TokenService uses the secret, and BaseAddressHandler uses the URL.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Integrations.Common;
using RALDATIA.Integrations.Lancom.Dto;
using RALDATIA.Integrations.Lancom.Interfaces;

namespace RALDATIA.Integrations.Lancom;

public class OptionsProvider: IOptionsProvider, IBaseAddressProvider
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly ICredentialsManagementClient _credentialsClient;
    /// <summary>
    /// Caches one AuthData load shared by GetBaseAddress and GetSecret, so both read the same
    /// credential fetch.
    /// </summary>
    private readonly AsyncLazyWithCancellation<AuthData> _authDataFactory;
    public OptionsProvider(IDeviceInfoProvider deviceInfoProvider, ICredentialsManagementClient credentialsClient)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _credentialsClient = credentialsClient;
        _authDataFactory = new AsyncLazyWithCancellation<AuthData>(async c =>await GetSettings(c));
    }

    public async Task<string> GetBaseAddress(CancellationToken cancellationToken)
    {
        var authData = (await _authDataFactory.GetValueAsync(cancellationToken));
        return authData.Url;
    }
    
    public async Task<string> GetSecret(CancellationToken cancellationToken)
    {
        var authData = (await _authDataFactory.GetValueAsync(cancellationToken));
        return authData.ApiSecret;
    }
    
    private class AuthData
    {
        public AuthData(string apiSecret, string url)
        {
            ApiSecret = apiSecret;
            Url = url;
        }

        public string ApiSecret { get; }
        public string Url { get; }
    }

    public string GetVoucherRequestPayload()
    {
        // Throws when the device variable is absent, which stops voucher creation before any
        // request is sent.
        var payload = _deviceInfoProvider.GetDeviceVariableValue("voucher_provider_payload", "en");
        if (payload == null)
        {
            throw new InvalidOperationException($"Payload template is not defined.");
        }
        return payload;
    }
    
    public int? GetVoucherValidDays()
    {
        // Returns null when the variable is missing or not an integer, and LancomManager then
        // falls back to one year.
        var validDaysCount = _deviceInfoProvider.TryGetDeviceVariableValueAsInt("lancom_validUntil_days_offset");
        return validDaysCount;
    }

    private async Task<AuthData> GetSettings(CancellationToken cancellationToken)
    {
        // The credentials id stored on the device selects which stored secret and URL to fetch.
        var credentialsId = _deviceInfoProvider.GetDeviceVariableValueAsGuid("voucher_provider_credentials_id");

        var authData = await _credentialsClient.GetAuthData(credentialsId, cancellationToken);
        if (authData == null)
        {
            throw new InvalidOperationException($"Error get auth data for credentials '{credentialsId}'.");
        }

        // Secret and Url are taken as non-null without any check here.
        return new AuthData(authData.Secret!, authData.Url!);
    }
    
    /// <summary>
    /// The next GetSecret or GetBaseAddress call runs GetSettings again.
    /// </summary>
    public void Reset()
    {
        _authDataFactory.Reset();
    }
}

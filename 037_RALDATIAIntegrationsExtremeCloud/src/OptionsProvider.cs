/*
 * Resolves this integration's settings from device variables and the credentials service. A device
 * variable names the credentials id, whose auth data supplies the login user name, password and
 * base URL. GetSettings produces these through one AsyncLazyWithCancellation that GetLoginPayload
 * and GetBaseAddress share and that Reset resets. The voucher payload template is read from a
 * device variable on every call, so Reset does not affect it.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.ExtremeCloudIq;

public class OptionsProvider : IOptionsProvider, IBaseAddressProvider
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly ICredentialsManagementClient _credentialsClient;
    private readonly AsyncLazyWithCancellation<AuthData> _authDataFactory;

    public OptionsProvider(IDeviceInfoProvider deviceInfoProvider, ICredentialsManagementClient credentialsClient)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _credentialsClient = credentialsClient;
        _authDataFactory = new AsyncLazyWithCancellation<AuthData>(async c => await GetSettings(c));
    }

    public async Task<(string userName, string password)> GetLoginPayload(CancellationToken cancellationToken)
    {
        var authData = await _authDataFactory.GetValueAsync(cancellationToken);
        return (authData.UserName, authData.Password);
    }

    public async Task<string> GetBaseAddress(CancellationToken cancellationToken)
    {
        var authData = await _authDataFactory.GetValueAsync(cancellationToken);
        return authData.BaseUrl;
    }

    private async Task<AuthData> GetSettings(CancellationToken cancellationToken)
    {
        var credentialsId = _deviceInfoProvider.GetDeviceVariableValueAsGuid("voucher_provider_credentials_id");
        var authData = await _credentialsClient.GetAuthData(credentialsId, cancellationToken);
        // Missing auth data throws with the credentials id in the message; otherwise ClientId maps
        // to the user name, Secret to the password and Url to the base URL.
        return authData is null
            ? throw new InvalidOperationException($"Error get auth data for credentials '{credentialsId}'.")
            : new AuthData(authData.ClientId, authData.Secret, authData.Url);
    }

    public string GetVoucherRequestPayload()
    {
        var payloadTemplate = _deviceInfoProvider.GetDeviceVariableValue("voucher_provider_payload", "en");
        // A missing template throws rather than returning null, so GetVoucher never substitutes
        // into null.
        return payloadTemplate ?? throw new InvalidOperationException($"Payload template is not defined.");
    }

    public void Reset()
    {
        _authDataFactory.Reset();
    }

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
}

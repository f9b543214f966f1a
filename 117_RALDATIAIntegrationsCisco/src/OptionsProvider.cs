/*
 * Supplies voucher settings from device variables, and gives the HTTP handlers the service's base
 * URL and credentials. The URL and credentials come together from one credentials lookup, keyed by
 * an id stored in a device variable. That lookup is loaded lazily and shared by both getters until
 * Reset clears it. The validity days and the payload template are read again on every call, so
 * they need no reset.
 */
using RALDATIA.Agent.Shared.Extensions;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Integrations.Common;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Integrations.Cisco
{
    public class OptionsProvider : IOptionsProvider, IBaseAddressProvider, ICredentialsProvider
    {
        /// <summary>
        /// Immutable snapshot of one credentials lookup, so the URL and credentials always come
        /// from the same record.
        /// </summary>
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

        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ICredentialsManagementClient _credentialsClient;
        private readonly AsyncLazyWithCancellation<AuthData> _authDataFactory;

        public OptionsProvider(IDeviceInfoProvider deviceInfoProvider, ICredentialsManagementClient credentialsClient)
        {
            _deviceInfoProvider = deviceInfoProvider;
            _credentialsClient = credentialsClient;

            // GetSettings runs only when a getter first needs the value, not in the constructor.
            _authDataFactory = new AsyncLazyWithCancellation<AuthData>(async c => await GetSettings(c));
        }

        public async Task<(string username, string password)> GetCredentials(CancellationToken cancellationToken)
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
            // A missing credentials record throws instead of falling back, so every request fails
            // until the data exists and Reset or a fresh load picks it up.
            if (authData is null)
            {
                throw new InvalidOperationException($"Error get auth data for credentials '{credentialsId}'.");
            }

            // ClientId maps to the user name, Secret to the password, and Url to the base address.
            return new OptionsProvider.AuthData(
                    authData.ClientId,
                    authData.Secret,
                    authData.Url);
        }

        public int GetVoucherValidDays()
        {
            // 5 is passed as the default value to the device-variable lookup.
            return _deviceInfoProvider.GetDeviceVariableValue<int>("cisco_ISE_quest_access_valid_days", 5);
        }

        public string GetVoucherRequestPayload()
        {
            // A null template throws here, so GetVoucher fails before any create request is sent.
            return _deviceInfoProvider
                .GetDeviceVariableValue("voucher_provider_payload", "en")
                ?? throw new InvalidOperationException("Payload template is not defined.");
        }

        public void Reset()
        {
            // The next GetCredentials or GetBaseAddress call reloads through GetSettings.
            _authDataFactory.Reset();
        }
    }
}

/*
 * Supplies the Dahua integration's settings from two sources. The login name, password and base
 * URL come from a credentials record fetched through the credentials management client, and the
 * access duration comes from a device variable. One instance serves as options, base-address and
 * credentials provider, and GetCredentialsProvider returns the instance itself. Credentials and
 * base address are both read through _authDataFactory, which runs GetSettings, and Reset forwards
 * to that factory's Reset.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Integrations.Common;
using GalraNo.CredentialsManagement.Abstractions.Models;

namespace RALDATIA.Integrations.Dahua
{
    public class OptionsProvider : IOptionsProvider, IBaseAddressProvider, ICredentialsProvider
    {
        private const string ExternalAccessDurationVariableName = "external-access-duration";
        /// <summary>
        /// Minutes used when the device variable lookup yields null, so a visitor gets 30 minutes
        /// by default.
        /// </summary>
        private const int DefaultExternalAccessDuration = 30;

        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ICredentialsManagementClient _credentialsClient;

        private readonly AsyncLazyWithCancellation<AuthData> _authDataFactory;

        public OptionsProvider(IDeviceInfoProvider deviceInfoProvider, ICredentialsManagementClient credentialsClient)
        {
            _deviceInfoProvider = deviceInfoProvider;
            _credentialsClient = credentialsClient;

            // GetSettings is reached only through this factory; GetCredentials and GetBaseAddress
            // await its value instead of calling it directly.
            _authDataFactory = new AsyncLazyWithCancellation<AuthData>(async (c) => await GetSettings(c));
        }

        public async Task<(string, string)> GetCredentials(CancellationToken cancellationToken)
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
            // The id of the credentials record comes from the device variable
            // access_provider_credentials_id.
            var credentialsId = _deviceInfoProvider.GetDeviceVariableValueAsGuid("access_provider_credentials_id");

            var authData = await _credentialsClient.GetAuthData(credentialsId, cancellationToken);

            // A missing record stops the lookup with an exception that names the credentials id.
            if (authData == null)
            {
                throw new InvalidOperationException($"Error get auth data for credentials '{credentialsId}'.");
            }

            // ClientId becomes the user name, Secret the password and Url the base address.
            return new AuthData(authData.ClientId, authData.Secret, authData.Url);
        }

        public ICredentialsProvider GetCredentialsProvider() => this;

        public int GetExternalAccessDuration()
        {
            // Read on every call rather than through the factory, so a changed variable takes
            // effect without Reset.
            return _deviceInfoProvider.TryGetDeviceVariableValueAsInt(ExternalAccessDurationVariableName) ?? DefaultExternalAccessDuration;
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
}

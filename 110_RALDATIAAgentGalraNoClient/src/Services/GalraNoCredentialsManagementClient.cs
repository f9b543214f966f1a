using Flurl.Http;
using GalraNo.CredentialsManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;

namespace RALDATIA.Agent.GalraNoClient.Services
{
    /// <summary>
    /// GalraNo API Client
    /// </summary>
    public class GalraNoCredentialsManagementClient : GalraNoBaseClient, ICredentialsManagementClient
    {
        private static readonly string CredentialsController = "credentials";

        public GalraNoCredentialsManagementClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService) : base(galraNoUrlHelper.GetCredentialsManagementUrl(), communicationDataProvider, failedRequestsService) { }

        /// <summary>
        /// True once an Authorization header has been set on the shared HttpClient. Whether that
        /// header is still accepted by the platform is not checked.
        /// </summary>
        public bool IsAuthInitialized
        {
            get
            {
                return GalraNoClient.HttpClient.DefaultRequestHeaders.Authorization != null;
            }
        }

        /// <summary>
        /// Returns credentials object with all extended properties used to refresh the access token stored on creation of the credentials object
        /// </summary>
        /// <param name="id">Id of the credentials object</param>
        /// <returns>Credentials Dto with all extended properties</returns>
        public async Task<CredentialsDto> GetCredentials(Guid id, CancellationToken cancellationToken)
        {
            // With 404 allowed, an unknown id does not throw. The result is read from the 404
            // response instead, unlike GetAuthData and InvalidateToken, which throw on any
            // non-success status.
            return await GalraNoClient.Request(CredentialsController, id).AllowHttpStatus(404).GetJsonAsync<CredentialsDto>(default, cancellationToken);
        }

        /// <summary>
        /// Returns tokens (access & refresh) as well as expiration time stored in http only cookie
        /// </summary>
        /// <param name="id">Id of the credentials object</param>
        /// <returns>Credentials access and refresh token with expiration time</returns>
        public async Task<TokenWithCookieDto> GetToken(Guid id, CancellationToken cancellationToken)
        {
            // A 404 does not throw here either, see GetCredentials.
            return await GalraNoClient.Request(CredentialsController, id, "token").AllowHttpStatus(404).GetJsonAsync<TokenWithCookieDto>(default, cancellationToken);
        }

        /// <summary>
        /// Returns a decrypted version of stored Credentials Secret for use in authenticating to the GalraNo platform.
        /// </summary>
        /// <param name="id">Id of the credentials object</param>
        /// <returns>Credentials Secret</returns>
        public async Task<string> GetSecret(Guid id, CancellationToken cancellationToken)
        {
            // The secret is the raw response body. For an allowed 404 it is whatever body the
            // platform returned.
            return await GalraNoClient.Request(CredentialsController, id, "secret").AllowHttpStatus(404).GetStringAsync(default, cancellationToken);
        }

        /// <summary>
        /// Returns the minimal set of data needed by the client to perform a self debug, sending all required auth
        /// data back to the server (provided by another authenticated user)
        /// </summary>
        /// <param name="id">Id of the credentials object</param>
        /// <returns>Bare minimum data needed for device</returns>
        public async Task<CredentialsAuthDataDto> GetAuthData(Guid id, CancellationToken cancellationToken)
        {
            return await GalraNoClient.Request(CredentialsController, id, "auth-data").GetJsonAsync<CredentialsAuthDataDto>(default, cancellationToken);
        }

        public async Task InvalidateToken(Guid id, CancellationToken cancellationToken)
        {
            // PUT with no body; only the URL carries the id.
            await GalraNoClient.Request(CredentialsController, id, "invalidate-token").PutAsync(null, default, cancellationToken);
        }
    }
}

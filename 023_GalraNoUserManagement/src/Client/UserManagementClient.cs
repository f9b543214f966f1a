/*
 * HTTP client for user, role and authentication calls, all relative to the Users, Roles and Auth
 * routes on one injected HttpClient. Sign-in returns a TokenDto. The verify and resend calls take
 * the challenge id as their input. Auth-code methods post claims and return only the code string.
 * The linked-object variants reuse, invalidate or re-expire codes tied to an object id and type.
 * Besides the HttpClient no state is kept, so methods are independent of one another.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Domain.Shared;
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client
{
    public class UserManagementClient : IUserManagementClientAgent, IUserManagementClient, IUsersApiKeyClient
    {
        /// <summary>
        /// Public route constants, so other code can refer to the same route names.
        /// </summary>
        public const string UsersControllerUrl = "Users";
        public const string RolesControllerUrl = "Roles";
        public const string AuthControllerUrl = "Auth";

        private readonly HttpClient _httpClient;

        public UserManagementClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// Convenience overload that wraps the credentials in a SigninModel and delegates, so both
        /// overloads post the same body.
        /// </summary>
        public Task<TokenDto> Signin(
            string email,
            string password,
            CancellationToken cancellationToken = default)
        {
            var model = new SigninModel { Email = email, Password = password };

            return Signin(model, cancellationToken);
        }

        public async Task<TokenDto> Signin(
            SigninModel model,
            CancellationToken cancellationToken = default)
        {
            return await _httpClient.Post<TokenDto>(
                $"{AuthControllerUrl}/signin",
                model,
                cancellationToken);
        }

        /// <summary>
        /// Posts the challenge id together with the code the user entered; like Signin, it returns
        /// a TokenDto.
        /// </summary>
        public async Task<TokenDto> SigninVerify(
            Guid challengeId,
            string code,
            CancellationToken cancellationToken = default)
        {
            var url = $"{AuthControllerUrl}/signin-verify";
            var model = new SigninVerifyModel { ChallengeId = challengeId, Code = code };

            return await _httpClient.Post<TokenDto>(url, model, cancellationToken);
        }

        /// <summary>
        /// Posts only the challenge id to signin-resend and returns the server's
        /// MfaResendResultDto.
        /// </summary>
        public async Task<MfaResendResultDto> SigninResend(
            Guid challengeId,
            CancellationToken cancellationToken = default)
        {
            var url = $"{AuthControllerUrl}/signin-resend";
            var model = new SigninResendModel { ChallengeId = challengeId };

            return await _httpClient.Post<MfaResendResultDto>(url, model, cancellationToken);
        }

        /// <summary>
        /// Posts the model to the Users route and returns the Guid the server answers with.
        /// </summary>
        public async Task<Guid> CreateUser(
            CreateUserModel model,
            CancellationToken cancellationToken = default)
        {
            return await _httpClient.Post<Guid>(
                UsersControllerUrl,
                model,
                cancellationToken);
        }

        /// <summary>
        /// The user can be identified by a nullable id, an email, or both; the choice between them
        /// rests with the server, since both fields are always sent.
        /// </summary>
        public async Task ChangePassword(
            Guid? userId,
            string userEmail,
            string oldPassword,
            string password,
            CancellationToken cancellationToken = default)
        {
            // The literal "Users" here equals UsersControllerUrl, so it would need changing too if
            // that constant ever changed.
            var url = $"Users/change-password";

            var model = new ChangePasswordDto
            {
                UserId = userId,
                UserEmail = userEmail,
                OldPassword = oldPassword,
                Password = password
            };

            await _httpClient.Post(url, model, cancellationToken);
        }

        /// <summary>
        /// Roles are sent with PUT, while activation and password changes below use POST.
        /// </summary>
        public async Task SetUserRoles(
            UserRolesModel model,
            CancellationToken cancellationToken = default)
        {
            await _httpClient.Put($"Users/roles", model, cancellationToken);
        }

        public async Task ActivateUser(
            ActivateUserModel model,
            CancellationToken cancellationToken = default)
        {
            await _httpClient.Post($"Users/activate", model, cancellationToken);
        }

        /// <summary>
        /// The API key is sent in the POST body rather than the query string, so it does not appear
        /// in the URL.
        /// </summary>
        public async Task<ClaimData[]> GetClaimsByApiKey(string apiKey, CancellationToken cancellationToken)
        {
            return await _httpClient.Post<ClaimData[]>(
                $"{AuthControllerUrl}/claims-by-api-key",
                new GetClaimsByApiKeyRequest { ApiKey = apiKey },
                cancellationToken);
        }

        /// <summary>
        /// Email, issuer and domain are always appended. companyId is added only when defined. The
        /// external role ids are joined into a single value by JoinValues.
        /// </summary>
        public async Task<ClaimData[]> GetClaimsByEmail(
            string email,
            string issuer,
            string domain,
            string[] externalRoles,
            Guid? companyId,
            CancellationToken cancellationToken)
        {
            var url = $"{AuthControllerUrl}/claims-by-email"
                .AddParameter(nameof(email), email)
                .AddParameter(nameof(issuer), issuer)
                .AddParameter(nameof(domain), domain)
                .AddParameterIfDefined(nameof(companyId), companyId)
                .AddParameter(nameof(externalRoles), externalRoles.JoinValues());

            return await _httpClient.Get<ClaimData[]>(url, cancellationToken);
        }

        /// <summary>
        /// The user id goes in the path, and the external role ids are joined under "externalRoles"
        /// the same way as in GetClaimsByEmail.
        /// </summary>
        public async Task<LocationPermissionsDto[]> GetLocationPermissions(
            Guid userId,
            string[] externalRoleIds,
            CancellationToken cancellationToken)
        {
            var url = $"{UsersControllerUrl}/{userId}/location-permissions"
                .AddParameter("externalRoles", externalRoleIds.JoinValues());

            return await _httpClient.Get<LocationPermissionsDto[]>(url, cancellationToken);
        }

        public async Task<string[]> GetTokenIssuers(CancellationToken cancellationToken)
        {
            return await _httpClient.Get<string[]>(
                $"{AuthControllerUrl}/token-issuers",
                cancellationToken);
        }

        /// <summary>
        /// Both ids and the includeDeleted flag are always added, whether true or false.
        /// </summary>
        public async Task<UserNameDto[]> GetNames(Guid[] ids, bool includeDeleted, CancellationToken cancellationToken = default)
        {
            var url = $"{UsersControllerUrl}/names"
                .AddParameter(nameof(ids), ids)
                .AddParameter(nameof(includeDeleted), includeDeleted);

            return await _httpClient.Get<UserNameDto[]>(url, cancellationToken);
        }

        public async Task<UserEmailAndLanguageDto[]> GetEmailsAndLanguages(
            Guid[] ids,
            Guid? companyId,
            string[] permissionKeys,
            CancellationToken cancellationToken)
        {
            // All three filters go through AddParameterIfDefined, so they can be combined freely.
            var url = $"{UsersControllerUrl}/emails"
                .AddParameterIfDefined(nameof(ids), ids)
                .AddParameterIfDefined(nameof(companyId), companyId)
                .AddParameterIfDefined(nameof(permissionKeys), permissionKeys);

            return await _httpClient.Get<UserEmailAndLanguageDto[]>(url, cancellationToken);
        }

        public async Task<QueryList<RoleDto>> GetRoles(
            string search = null,
            string[] keys = null,
            int? startIndex = null,
            int? endIndex = null,
            CancellationToken cancellationToken = default)
        {
            var url = RolesControllerUrl;

            // A null, empty or whitespace-only search is left off the URL, so it is never sent as
            // a blank filter.
            if (!string.IsNullOrWhiteSpace(search))
            {
                url = url.AddParameter(nameof(search), search);
            }

            // Each key becomes a separate "keys" parameter, as in ModulesClient.GetModules.
            if (keys != null && keys.Any())
            {
                foreach (var key in keys)
                {
                    url = url.AddParameter(nameof(keys), key);
                }
            }
            // Paging bounds are appended only when supplied.
            if (startIndex.HasValue)
            {
                url = url.AddParameter(nameof(startIndex), startIndex.Value);
            }
            if (endIndex.HasValue)
            {
                url = url.AddParameter(nameof(endIndex), endIndex.Value);
            }

            return await _httpClient.Get<QueryList<RoleDto>>(url, cancellationToken);
        }

        public async Task<Guid> CreateRole(CreateRoleModel model, CancellationToken cancellationToken = default)
        {
            return await _httpClient.Post<Guid>(RolesControllerUrl, model, cancellationToken);
        }

        /// <summary>
        /// Posts to the create-or-update route and returns a Guid, whereas CreateRole posts to the
        /// bare Roles route.
        /// </summary>
        public async Task<Guid> CreateOrUpdateRole(CreateOrUpdateRoleDto model, CancellationToken cancellationToken = default)
        {
            return await _httpClient.Post<Guid>($"{RolesControllerUrl}/create-or-update", model, cancellationToken);
        }

        /// <summary>
        /// Uses Get with a mapExternalRoles flag that is always sent, while FindUser below uses
        /// Find on the same route without that flag.
        /// </summary>
        public async Task<UserDto> GetUser(
            Guid id,
            bool mapExternalRoles,
            CancellationToken cancellationToken)
        {
            return await _httpClient.Get<UserDto>(
                $"{UsersControllerUrl}/{id}".AddParameter("mapExternalRoles", mapExternalRoles),
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task<UserDto> FindUser(Guid id, CancellationToken cancellationToken)
        {
            return await _httpClient.Find<UserDto>($"{UsersControllerUrl}/{id}", cancellationToken);
        }

        /// <summary>
        /// Sets only ExpireInMinutes, a lifetime relative to now; the overload below sets an
        /// absolute ExpireAt on the same endpoint.
        /// </summary>
        public async Task<string> CreateAuthCode(int expireInMinutes, ClaimData[] claims, CancellationToken cancellationToken)
        {
            var result = await _httpClient.Post<CreateAuthCodeResultDto>(
                $"{AuthControllerUrl}/create-code",
                new CreateAuthCodeDto { ExpireInMinutes = expireInMinutes, Claims = claims },
                cancellationToken);

            // Only the code string is returned; the rest of CreateAuthCodeResultDto is dropped.
            return result.Code;
        }

        public async Task<string> CreateAuthCode(DateTime expireAt, ClaimData[] claims, CancellationToken cancellationToken)
        {
            var result = await _httpClient.Post<CreateAuthCodeResultDto>(
                $"{AuthControllerUrl}/create-code",
                new CreateAuthCodeDto { ExpireAt = expireAt, Claims = claims },
                cancellationToken);

            return result.Code;
        }

        /// <summary>
        /// Posts to a separate create-or-get route, keyed by the linked object id and type
        /// alongside the expiry and claims.
        /// </summary>
        public async Task<string> CreateOrGetAuthCode(
            Guid linkedObjectId,
            LinkedObjectType linkedObjectType,
            DateTime expireAt,
            ClaimData[] claims,
            CancellationToken cancellationToken)
        {
            var result = await _httpClient.Post<CreateAuthCodeResultDto>(
                $"{AuthControllerUrl}/create-or-get-code",
                new CreateOrGetAuthCodeDto
                {
                    LinkedObjectId = linkedObjectId,
                    LinkedObjectType = linkedObjectType,
                    ExpireAt = expireAt,
                    Claims = claims
                },
                cancellationToken);

            return result.Code;
        }

        /// <summary>
        /// Acts on many linked objects of one type in a single PUT.
        /// </summary>
        public async Task InvalidateCodesByLinkedObject(
            Guid[] linkedObjectIds,
            LinkedObjectType linkedObjectType,
            CancellationToken cancellationToken)
        {
            await _httpClient.Put(
                $"{AuthControllerUrl}/invalidate-codes-by-linked-object",
                new InvalidateCodesByLinkedObjectDto
                {
                    LinkedObjectIds = linkedObjectIds,
                    LinkedObjectType = linkedObjectType
                },
                cancellationToken);
        }

        /// <summary>
        /// Sends one new ExpireAt for codes linked to every listed object of the given type.
        /// </summary>
        public async Task UpdateLinkedAuthCodesExpire(
            Guid[] linkedObjectIds,
            LinkedObjectType linkedObjectType,
            DateTime expireAt,
            CancellationToken cancellationToken)
        {
            await _httpClient.Put(
                $"{AuthControllerUrl}/update-linked-codes-expire",
                new UpdateLinkedAuthCodesExpireDto
                {
                    LinkedObjectIds = linkedObjectIds,
                    LinkedObjectType = linkedObjectType,
                    ExpireAt = expireAt
                },
                cancellationToken);
        }

        /// <summary>
        /// Posts claims to token-from-claims and returns only the Token string from the result.
        /// </summary>
        public async Task<string> GetToken(
            ClaimData[] claims,
            CancellationToken cancellationToken)
        {
            var result = await _httpClient.Post<TokenFromClaimsResultDto>(
                $"{AuthControllerUrl}/token-from-claims",
                new TokenFromClaimsDto { Claims = claims },
                cancellationToken);

            return result.Token;
        }
    }
}

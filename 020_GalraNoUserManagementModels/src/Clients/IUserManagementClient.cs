using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Domain.Shared;

namespace GalraNo.UserManagement.Models.Clients
{
    /// <summary>
    /// Sign-in, user and role administration, and user lookups across services.
    /// </summary>
    public interface IUserManagementClient
    {
        /// <summary>
        /// Shorthand for Signin with a SigninModel, for callers holding only email and password.
        /// </summary>
        Task<TokenDto> Signin(string email, string password, CancellationToken cancellationToken = default);
        Task<TokenDto> Signin(SigninModel model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Create new user
        /// </summary>
        /// <returns>Id of created user</returns>
        Task<Guid> CreateUser(CreateUserModel model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Change user password
        /// </summary>
        Task ChangePassword(Guid? userId, string userEmail, string oldPassword, string password, CancellationToken cancellationToken = default);
        /// <summary>
        /// Replace roles list assigned to user with new one
        /// </summary>
        Task SetUserRoles(UserRolesModel model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Activate deactivated user
        /// </summary>
        Task ActivateUser(ActivateUserModel model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Get list of roles or find one role by key or name (all strings are compared as case insensitive with trim)
        /// </summary>
        Task<QueryList<RoleDto>> GetRoles(string search = null, string[] keys = null, int? startIndex = null, int? endIndex = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Plain create that returns the new role id; CreateOrUpdateRole also updates an existing
        /// role.
        /// </summary>
        Task<Guid> CreateRole(CreateRoleModel model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Creates new role or update exists
        /// </summary>
        Task<Guid> CreateOrUpdateRole(CreateOrUpdateRoleDto model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Resolves claims for an API key caller instead of for a signed-in user.
        /// </summary>
        Task<ClaimData[]> GetClaimsByApiKey(string apiKey, CancellationToken cancellationToken);
        /// <summary>
        /// Get name of users by ids
        /// </summary>
        Task<UserNameDto[]> GetNames(Guid[] ids, bool includeDeleted, CancellationToken cancellationToken = default);
        /// <summary>
        /// The mapExternalRoles flag controls whether the user's external roles are mapped in the
        /// result.
        /// </summary>
        Task<UserDto> GetUser(Guid id, bool mapExternalRoles, CancellationToken cancellationToken);
        /// <summary>
        /// Find prefix, unlike GetUser, suggests the user may not exist; check the result before
        /// using it.
        /// </summary>
        Task<UserDto> FindUser(Guid id, CancellationToken cancellationToken);
        /// <summary>
        /// Get user emails and languages by user ids
        /// permissionKeys and companyId is optional (must be both null or filled). If provided filter the users by permissions from roles connected to this users  (take users that has role with any permission or null if users collection is empty)
        /// </summary>
        Task<UserEmailAndLanguageDto[]> GetEmailsAndLanguages(Guid[] ids, Guid? companyId, string[] permissionKeys, CancellationToken cancellationToken);
    }
    /// <summary>
    /// Agent variant adding claims lookup, location permissions and issuing of auth codes and
    /// tokens.
    /// </summary>
    public interface IUserManagementClientAgent : IUserManagementClient
    {
        /// <summary>
        /// Builds claims for an externally signed-in user from email, issuer, domain and external
        /// roles; companyId may be null.
        /// </summary>
        Task<ClaimData[]> GetClaimsByEmail(string email, string issuer, string domain, string[] externalRoles, Guid? companyId, CancellationToken cancellationToken);
        Task<LocationPermissionsDto[]> GetLocationPermissions(Guid userId, string[] externalRoleIds, CancellationToken cancellationToken);
        Task<string[]> GetTokenIssuers(CancellationToken cancellationToken);
        /// <summary>
        /// Relative expiry in minutes; the DateTime overload takes an absolute time instead.
        /// </summary>
        Task<string> CreateAuthCode(int expireInMinutes, ClaimData[] claims, CancellationToken cancellationToken);
        /// <summary>
        /// Absolute expiry; keep it in the same time zone convention as the server that checks it.
        /// </summary>
        Task<string> CreateAuthCode(DateTime expireAt, ClaimData[] claims, CancellationToken cancellationToken);
        /// <summary>
        /// Reuses a code already linked to linkedObjectId and linkedObjectType, so repeated calls
        /// for one object do not pile up codes.
        /// </summary>
        Task<string> CreateOrGetAuthCode(Guid linkedObjectId, Domain.Shared.Enums.LinkedObjectType linkedObjectType, DateTime expireAt, ClaimData[] claims, CancellationToken cancellationToken);
        /// <summary>
        /// Takes many ids, so all codes tied to a set of objects of one type are invalidated
        /// together.
        /// </summary>
        Task InvalidateCodesByLinkedObject(Guid[] linkedObjectIds, Domain.Shared.Enums.LinkedObjectType linkedObjectType, CancellationToken cancellationToken);
        /// <summary>
        /// Moves the expiry of every code linked to the given objects to expireAt; no new codes are
        /// issued.
        /// </summary>
        Task UpdateLinkedAuthCodesExpire(Guid[] linkedObjectIds, Domain.Shared.Enums.LinkedObjectType linkedObjectType, DateTime expireAt, CancellationToken cancellationToken);
        /// <summary>
        /// Issues a token directly from the claims with no auth code step.
        /// </summary>
        Task<string> GetToken(ClaimData[] claims, CancellationToken cancellationToken);
    }

    /// <summary>
    /// User calls made with an API key. Same calls as <see cref="IUserManagementClient"/>.
    /// </summary>
    public interface IUsersApiKeyClient : IUserManagementClient
    {
    }
}

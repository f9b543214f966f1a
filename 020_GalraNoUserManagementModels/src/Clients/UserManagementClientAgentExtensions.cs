/*
 * Wraps the user management clients in shorter calls. Every email-and-language helper goes through
 * one GetEmailsAndLanguages call, passing either user ids or a company id with permission keys,
 * and null for the rest. The FillNames and FillEmailsAndNames helpers build a "FirstName LastName"
 * string for each user and hand it to FillStringProperties. The Cached variants send GetUser
 * through CachedCall under per-user keys.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Helpers;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models.Clients;

public static class UserManagementClientAgentExtensions
{
    public static Task<UserEmailAndLanguageDto[]> GetEmailsAndLanguages(this IUserManagementClientAgent client, Guid[] userIds,
        CancellationToken cancellationToken)
    {
        return client.GetEmailsAndLanguages(userIds, null, null, cancellationToken);
    }

    public static async Task<UserEmailAndLanguageDto> GetEmailAndLanguage(this IUserManagementClientAgent client, Guid userId,
        CancellationToken cancellationToken)
    {
        // Asks for one id and takes the first result, so an empty response gives null rather than
        // an exception.
        var userEmailAndLanguage = (await client.GetEmailsAndLanguages(new[] { userId }, null, null, cancellationToken))
            .FirstOrDefault();
        return userEmailAndLanguage;
    }

    public static async Task<string> GetUserLanguage(this IUserManagementClientAgent client, Guid userId, CancellationToken cancellationToken)
    {
        var userData = (await client.GetEmailsAndLanguages(new[] { userId }, null, null, cancellationToken)).FirstOrDefault();
        // Falls back to "en" when no user comes back or when Language is null or empty. A user
        // whose Language is "de" gets "de".
        return !string.IsNullOrEmpty(userData?.Language) ? userData.Language : "en";
    }

    public static Task<UserEmailAndLanguageDto[]> GetUserEmailsByPermissions(this IUserManagementClientAgent client, Guid companyId,
        string[] permissionKeys, CancellationToken cancellationToken)
    {
        // Leaves the user id list null and filters by companyId and permissionKeys instead.
        return client.GetEmailsAndLanguages(null, companyId, permissionKeys, cancellationToken);
    }

    public static async Task FillNames<T>(this IUserManagementClient client, T[] items, Func<T, Guid?> getId, Action<T, string> setName,
        CancellationToken cancellationToken)
    {
        await GalraNo.Common.Models.ClientExtensions.FillStringProperties(
                      async ids =>
                      {
                          var names = await client.GetNames(ids, false, cancellationToken);
                          // Joins the two names with one space, so FirstName "Ann" with a null
                          // LastName becomes "Ann " with a trailing space.
                          return names.Select(x => new ObjectIdWithName(x.Id, $"{x.FirstName} {x.LastName}")).ToArray();
                      }, items, getId, setName);
    }

    /// <summary>
    /// Uses the same loader as the overload above, but FillStringProperties takes two id selectors
    /// and two setters, so two id-and-name pairs are filled on each item.
    /// </summary>
    public static async Task FillNames<T>(this IUserManagementClient client, T[] items, Func<T, Guid?> getId1, Func<T, Guid?> getId2,
        Action<T, string> setName1, Action<T, string> setName2, CancellationToken cancellationToken)
    {
        await GalraNo.Common.Models.ClientExtensions.FillStringProperties(
                      async ids =>
                      {
                          var names = await client.GetNames(ids, false, cancellationToken);
                          return names.Select(x => new ObjectIdWithName(x.Id, $"{x.FirstName} {x.LastName}")).ToArray();
                      }, items, getId1, getId2, setName1, setName2);
    }

    public static async Task FillEmailsAndNames<T>(this IUserManagementClient client, T[] items, Func<T, Guid?> getId,
        Action<T, string> setName, Action<T, string> setEmail, CancellationToken cancellationToken)
    {
        // The loader also carries each user's Email, so setName and setEmail are both filled from
        // the same GetNames results.
        await GalraNo.Common.Models.ClientExtensions.FillStringProperties(
                      async ids =>
                      {
                          var names = await client.GetNames(ids, false, cancellationToken);
                          return names.Select(x =>
                              new ObjectIdWithNameAndEmail(x.Id, $"{x.FirstName} {x.LastName}", x.Email)).ToArray();
                      }, items, getId, setName, setEmail);
    }

    public static async Task<UserDto> GetUserCached(this CachedCall<IUserManagementClient> client, Guid id,
        CancellationToken cancellationToken)
    {
        // Caches each user under the key GetUser_{id} and passes 60 to Call.
        return await client.Call(async x => await x.GetUser(id, cancellationToken), $"GetUser_{id}", 60);
    }

    public static async Task<UserDto> GetUserWithExternalRolesCached(this CachedCall<IUserManagementClient> client, Guid id,
        Guid callerId, CancellationToken cancellationToken)
    {
        // The key holds both id and callerId, so each id and caller pair gets its own entry, while
        // the request itself sends only id and true.
        return await client.Call(async x => await x.GetUser(id, true, cancellationToken), $"GetUserWithExternalRoles_{id}_{callerId}", 60);
    }

    public static Task<UserDto> GetUser(this IUserManagementClient client, Guid id, CancellationToken cancellationToken)
    {
        // Fixes the boolean argument to false, whereas the external-roles variant passes true.
        return client.GetUser(id, false, cancellationToken);
    }

    public static Task<UserNameDto[]> GetNames(this IUserManagementClient client, Guid[] ids, CancellationToken cancellationToken)
    {
        return client.GetNames(ids, false, cancellationToken);
    }
}

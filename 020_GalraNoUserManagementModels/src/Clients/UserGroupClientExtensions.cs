/*
 * Offers a GetUserGroupsAsync overload that takes only a filter. It calls the client with null as
 * the first argument, and the token defaults to CancellationToken.None.
 */
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;

namespace GalraNo.UserManagement.Models.Clients;

public static class UserGroupClientExtensions
{
    public static Task<QueryList<UserGroupInListModel>> GetUserGroupsAsync(this IUserGroupClient client, string filter, CancellationToken cancellationToken = default)
    {
        return client.GetUserGroupsAsync(null, filter, cancellationToken);
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;

namespace GalraNo.UserManagement.Models.Clients
{
    /// <summary>
    /// Workspaces and user groups visible to the caller.
    /// </summary>
    public interface IUserGroupClient
    {
        /// <summary>
        /// Takes no company id, so the workspaces are not filtered by a caller-given company.
        /// </summary>
        Task<List<UserGroupWorkspaceModel>> GetWorkspacesAsync(CancellationToken cancellationToken = default);
        /// <summary>
        /// Get user groups for company with filter
        /// </summary>
        Task<QueryList<UserGroupInListModel>> GetUserGroupsAsync(Guid? companyId, string filter, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// User group calls made as the agent. Same calls as <see cref="IUserGroupClient"/>.
    /// </summary>
    public interface IUserGroupClientAgent : IUserGroupClient
    {
    }

    /// <summary>
    /// User group calls made with an API key. Same calls as <see cref="IUserGroupClient"/>.
    /// </summary>
    public interface IUserGroupApiKeyClient : IUserGroupClient
    {
    }
}

using GalraNo.Common.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models.Clients
{
    /// <summary>
    /// Relations that grant users and roles access to resources.
    /// </summary>
    public interface IResourceClient
    {
        /// <summary>
        /// Every filter besides resourcesIds is nullable; includeRoles (sent as checkRoles) controls whether role
        /// membership is considered.
        /// </summary>
        Task<QueryList<ResourceRelationDto>> GetResourcesRelations(Guid[] resourcesIds, ResourceType? resourceType, ResourceRelationType? resourceRelationType, Guid? userId = null, bool includeRoles = false, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes both users and roles for one resource, relation type and resource type in a single
        /// call.
        /// </summary>
        Task UpdateResourceRelationsUsersAndRoles(Guid resourceId, ResourceType resourceType, ResourceRelationType resourceRelationType, Guid[] users = null, Guid[] rolesIds = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Resource calls made as the agent. Same calls as <see cref="IResourceClient"/>.
    /// </summary>
    public interface IResourceClientAgent : IResourceClient
    {
    }
}

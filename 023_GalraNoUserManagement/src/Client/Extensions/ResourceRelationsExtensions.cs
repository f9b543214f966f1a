/*
 * Wraps the resource-relations client agents with helpers that each make one client call and hold
 * no state. The query helpers search by a set of resource ids or by one user id, then reshape the
 * returned relation items into dictionaries keyed by resource id, arrays or a set. The two update
 * helpers both call one combined user-and-role update and fill only one of its lists.
 */
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Client.Extensions
{
    public static class ResourceRelationsExtensions
    {
        public static async Task<Dictionary<Guid, UserDto[]>> GetResourcesRelationsUsers(this IResourceClientAgent client,
           Guid[] resourcesIds, ResourceType resourceType, ResourceRelationType resourceRelationType, CancellationToken cancellationToken = default)
        {
            var resourceRelations = await client.GetResourcesRelations(resourcesIds, resourceType, resourceRelationType, cancellationToken: cancellationToken);
            // Items without a user are dropped before grouping, so a resource with no user
            // relations has no key. For example, items (R1, A), (R1, B) and (R2, no user) give
            // {R1: [A, B]} and no R2 entry.
            return resourceRelations.Items.Where(x => x.User != null).GroupBy(i => i.ResourceId).ToDictionary((i) => i.Key, (v) => v.Select((r) => r.User).ToArray());
        }

        public static async Task<Dictionary<Guid, RoleDto[]>> GetResourcesRelationsRoles(this IResourceClientAgent client,
          Guid[] resourcesIds, ResourceType resourceType, ResourceRelationType resourceRelationType, CancellationToken cancellationToken = default)
        {
            // Unlike the user variant, this sets includeRoles to true, and the result is grouped
            // the same way by resource id.
            var resourceRelations = await client.GetResourcesRelations(resourcesIds, resourceType, resourceRelationType, includeRoles: true, cancellationToken: cancellationToken);
            return resourceRelations.Items.Where(x => x.Role != null).GroupBy(i => i.ResourceId).ToDictionary((i) => i.Key, (v) => v.Select((r) => r.Role).ToArray());
        }

        public static async Task<UserDto[]> GetResourceRelationsUsers(this IResourceClientAgent client,
            Guid resourceId, ResourceType resourceType, ResourceRelationType resourceRelationType, CancellationToken cancellationToken = default)
        {
            var resourceRelations = await client.GetResourcesRelations(new[] { resourceId }, resourceType, resourceRelationType, cancellationToken: cancellationToken);
            // These items are not filtered, so the array has one element per returned item,
            // including a null for any item whose User is null.
            return resourceRelations.Items.Select((i) => i.User).ToArray();
        }

        public static async Task UpdateResourceRelationsUsers(this IResourceClientAgent client,
            Guid resourceId, ResourceType resourceType, ResourceRelationType resourceRelationType, Guid[] users, CancellationToken cancellationToken = default)
        {
            // The user ids are passed positionally as the fourth argument, and the role list is
            // left at the callee's default.
            await client.UpdateResourceRelationsUsersAndRoles(resourceId, resourceType, resourceRelationType, users, cancellationToken: cancellationToken);
        }

        public static async Task UpdateResourceRelationsRoles(this IResourceClientAgent client,
            Guid resourceId, ResourceType resourceType, ResourceRelationType resourceRelationType, Guid[] roles, CancellationToken cancellationToken = default)
        {
            // The role ids are passed by name as rolesIds, so the users argument keeps its
            // default.
            await client.UpdateResourceRelationsUsersAndRoles(resourceId, resourceType, resourceRelationType, rolesIds: roles, cancellationToken: cancellationToken);
        }

        public static async Task<HashSet<Guid>> GetResourcesIdsUser(this IResourceClientAgent client,
            Guid userId, ResourceType resourceType, ResourceRelationType resourceRelationType, CancellationToken cancellationToken = default)
        {
            // A null id list with a user id makes this a query across all resources related to
            // that user.
            var resourceRelations = await client.GetResourcesRelations(null, resourceType, resourceRelationType, userId, cancellationToken: cancellationToken);
            var hash = new HashSet<Guid>();
            // The set collapses duplicates, so a resource related to the user twice yields one id.
            foreach (var id in resourceRelations.Items.Select(i => i.ResourceId)) hash.Add(id);
            return hash;
        }

        /// <summary>
        /// This extends IResourceClient rather than IResourceClientAgent.
        /// </summary>
        public static async Task<Guid[]> GetResourcesIdsRoles(this IResourceClient client,
           Guid userId, ResourceType resourceType, ResourceRelationType resourceRelationType, CancellationToken cancellationToken = default)
        {
            // An extra true follows the user id here, and the resulting array keeps any duplicate
            // resource ids.
            var resourceRelations = await client.GetResourcesRelations(null, resourceType, resourceRelationType, userId, true, cancellationToken: cancellationToken);
            return resourceRelations.Items.Select(i => i.ResourceId).ToArray();
        }
    }
}

/*
 * Reads and replaces resource relations over the ResourceRelations route. Reads first build one
 * base URL from the optional filters. When resource ids are given, they are sent in batches that
 * share that base URL, and the results are merged into a single QueryList. Updates send users and
 * roles for one resource in a single PUT body.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Helpers;
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client
{
    public class ResourceClient : IResourceClientAgent, IResourceClient
    {
        public const string ResourceRelationsControllerUrl = "ResourceRelations";

        /// <summary>
        /// Batch size for resource id lookups, keeping each query string to a bounded number of
        /// ids.
        /// </summary>
        private static readonly int GetResourcesPageSize = 100;

        private readonly HttpClient _httpClient;

        public ResourceClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<QueryList<ResourceRelationDto>> GetResourcesRelations(
            Guid[] resourcesIds,
            ResourceType? resourceType,
            ResourceRelationType? resourceRelationType,
            Guid? userId,
            bool checkRoles,
            CancellationToken cancellationToken)
        {
            // The filters are built once and reused, so every batch carries the same resourceType,
            // relationType, userId and checkRoles values.
            var url = BuildUrl(resourceType, resourceRelationType, userId, checkRoles);

            if (resourcesIds != null)
            {
                // With the size of 100, for example, 250 ids become requests of 100, 100 and 50,
                // each appending its batch under "resourcesIds".
                var resourceRelations = await GetDataInPartsHelper.GetDataInParts(
                    GetResourcesPageSize,
                    resourcesIds,
                    async (ids) => (
                        await _httpClient.Get<QueryList<ResourceRelationDto>>(
                            url.AddParameter(nameof(resourcesIds), ids),
                            cancellationToken)
                    ).Items.ToArray());

                // The total count is set to the number of merged items, because the per-batch
                // totals from the server were discarded above.
                return new QueryList<ResourceRelationDto>(resourceRelations.ToArray(), resourceRelations.LongLength);
            }

            // A null id array means no id filter, so a single request returns whatever the other
            // filters match.
            return await _httpClient.Get<QueryList<ResourceRelationDto>>(url, cancellationToken);
        }

        public async Task UpdateResourceRelationsUsersAndRoles(
            Guid resourceId,
            ResourceType resourceType,
            ResourceRelationType resourceRelationType,
            Guid[] users,
            Guid[] roles,
            CancellationToken cancellationToken)
        {
            var model = new UpdateResourceRelationsDto
            {
                ResourceId = resourceId,
                ResourceType = resourceType,
                RelationType = resourceRelationType,
                UsersIds = users,
                RolesIds = roles
            };

            // A single PUT carries the user and role lists for one resource and relation type.
            await _httpClient.Put(ResourceRelationsControllerUrl, model, cancellationToken);
        }

        private static string BuildUrl(ResourceType? resourceType, ResourceRelationType? resourceRelationType, Guid? userId, bool checkRoles)
        {
            var res = ResourceRelationsControllerUrl;

            // The nullable filters are passed to AddParameterIfDefined. The relation type is sent
            // under "relationType", not its parameter name.
            res = res.AddParameterIfDefined(nameof(resourceType), resourceType);
            res = res.AddParameterIfDefined("relationType", resourceRelationType);
            res = res.AddParameterIfDefined(nameof(userId), userId);
            // checkRoles is a plain bool and is always appended, both true and false.
            res = res.AddParameter(nameof(checkRoles), checkRoles);

            return res;
        }
    }
}

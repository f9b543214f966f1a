/*
 * Fetches id-and-name pairs for resources by sending all requested ids to the Resources names
 * endpoint in a single GET.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models.Dto;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client
{
    public class ResourceNamesClient : IResourceNamesClient
    {
        private const string ResourcesControllerUrl = "Resources";
        private readonly HttpClient _httpClient;
        public ResourceNamesClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<ObjectIdWithName[]> GetNames(Guid[] ids, CancellationToken cancellationToken = default)
        {
            // All ids go into one request with no batching, so a very long id array produces an
            // equally long query string.
            var url = $"{ResourcesControllerUrl}/names".AddParameter(nameof(ids), ids);

            return await _httpClient.Get<ObjectIdWithName[]>(url, cancellationToken);
        }
    }
}

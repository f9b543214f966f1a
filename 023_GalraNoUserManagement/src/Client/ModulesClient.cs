/*
 * Builds a query for the Modules route from optional keys and paging bounds and returns the
 * server's ModulesDto. Every filter is optional, so calling with no arguments requests the bare
 * route.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client
{
    public class ModulesClient : IModulesClient
    {
        private const string ModulesControllerUrl = "Modules";

        private readonly HttpClient _httpClient;

        public ModulesClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<ModulesDto> GetModules(string[] keys = null, int? startIndex = null, int? endIndex = null, CancellationToken cancellationToken = default)
        {
            var url = ModulesControllerUrl;

            // Each key is a separate "keys" parameter; for example, ["a","b"] adds keys twice. A
            // null or empty array adds nothing.
            if (keys != null && keys.Any())
            {
                foreach (var key in keys)
                {
                    url = url.AddParameter(nameof(keys), key);
                }
            }
            // Bounds are added only when supplied, so passing just startIndex leaves endIndex off
            // the URL entirely.
            if (startIndex.HasValue)
            {
                url = url.AddParameter(nameof(startIndex), startIndex.Value);
            }
            if (endIndex.HasValue)
            {
                url = url.AddParameter(nameof(endIndex), endIndex.Value);
            }

            return await _httpClient.Get<ModulesDto>(url, cancellationToken);
        }
    }
}

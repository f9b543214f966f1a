/*
 * HTTP client for locations: it fetches names, paged lists and single locations over the Locations
 * route. Both GetNames overloads hit the same names endpoint. The company-scoped one also hands a
 * Company-ID entry to the Get call through its options argument.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Models.Clients;
using GalraNo.UserManagement.Models.Locations;

namespace GalraNo.UserManagement.Client
{
    public class LocationsClient : ILocationsClientAgent, ILocationNamesClientAgent, ILocationNamesClient
    {
        private const string LocationsControllerUrl = "Locations";

        /// <summary>
        /// Key of the options entry that scopes a names lookup to one company.
        /// </summary>
        const string CompanyIdOptionKey = "Company-ID";

        private readonly HttpClient _httpClient;

        public LocationsClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<LocationNameDto[]> GetNames(
            Guid[] ids,
            CancellationToken cancellationToken = default)
        {
            var url = $"{LocationsControllerUrl}/names".AddParameter("ids", ids);

            return await _httpClient.Get<LocationNameDto[]>(url, cancellationToken);
        }

        public async Task<LocationNameDto[]> GetNames(
            Guid companyId,
            Guid[] ids,
            CancellationToken cancellationToken = default)
        {
            // The company id is written with Guid.ToString(), the hyphenated 36-character form.
            var options = new Dictionary<string, string> { [CompanyIdOptionKey] = companyId.ToString() };
            // The URL is identical to the unscoped overload; only the options dictionary differs.
            var url = $"{LocationsControllerUrl}/names".AddParameter("ids", ids);

            return await _httpClient.Get<LocationNameDto[]>(url, options, cancellationToken);
        }

        public async Task<QueryList<LocationDto>> GetLocations(PageQuery pageQuery, CancellationToken cancellationToken)
        {
            // Paging bounds and the filter go through AddParameterIfDefined, while the Locations
            // route itself stays unchanged.
            var url = LocationsControllerUrl.AddParameterIfDefined("startIndex", pageQuery.StartIndex)
                                            .AddParameterIfDefined("endIndex", pageQuery.EndIndex)
                                            .AddParameterIfDefined("filter", pageQuery.Filter);

            return await _httpClient.Get<QueryList<LocationDto>>(url, cancellationToken);
        }

        public async Task<LocationDto> GetLocation(Guid id, CancellationToken cancellationToken)
        {
            // The id travels in the path, not the query string; this uses Get rather than a
            // Find-style lookup.
            var url = $"{LocationsControllerUrl}/{id}";

            return await _httpClient.Get<LocationDto>(url, cancellationToken);
        }
    }
}

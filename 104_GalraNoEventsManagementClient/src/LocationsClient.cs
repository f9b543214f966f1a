/*
 * Resolves location ids to id-and-name pairs by making one GET request to "Locations/names"
 * through the injected HttpClient.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models.Dto;
using GalraNo.EventsManagement.Abstractions.Clients;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public sealed class LocationsClient : ILocationsClient
{
    private readonly HttpClient _httpClient;
    private const string ControllerUrl = "Locations";

    public LocationsClient(HttpClient httpClient) => _httpClient = httpClient;

    public async Task<ObjectIdWithName[]> GetNames(Guid[] ids, CancellationToken cancellationToken)
    {
        // All ids go into a single query parameter named "ids", so each lookup needs only one
        // request.
        var url = (ControllerUrl + "/names").AddParameter("ids", ids);
        return await _httpClient.Get<ObjectIdWithName[]>(url, cancellationToken);
    }
}

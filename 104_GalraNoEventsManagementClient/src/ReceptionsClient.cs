/*
 * Resolves reception ids to names by making one GET request to "Receptions/names" through the
 * injected HttpClient.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public class ReceptionsClient : IReceptionsClient
{
    private static readonly string ControllerUrl = "Receptions";
    private readonly HttpClient _httpClient;

    public ReceptionsClient(HttpClient httpClient) => _httpClient = httpClient;

    public async Task<ReceptionNameDto[]> GetNames(Guid[] ids, CancellationToken cancellationToken)
    {
        // All the ids are sent together in one "ids" query parameter.
        var url = (ControllerUrl + "/names").AddParameter("ids", ids);
        return await _httpClient.Get<ReceptionNameDto[]>(url, cancellationToken);
    }
}

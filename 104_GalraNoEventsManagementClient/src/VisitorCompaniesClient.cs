/*
 * Fetches a single visitor company by id from the "VisitorCompanies" endpoint with the injected
 * HttpClient and returns the typed DTO.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public class VisitorCompaniesClient : IVisitorCompaniesClientAgent
{
    private readonly HttpClient _httpClient;
    private static string ControllerUrl = "VisitorCompanies";
    
    public VisitorCompaniesClient(HttpClient httpClient) => _httpClient = httpClient;
    
    public async Task<VisitorCompanyDto> GetVisitorCompany(Guid id, CancellationToken cancellationToken)
    {
        // The id forms the last path segment.
        return await _httpClient.Get<VisitorCompanyDto>($"{ControllerUrl}/{id}", cancellationToken);
    }
}

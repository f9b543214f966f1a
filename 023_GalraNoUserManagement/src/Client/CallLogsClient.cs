/*
 * Sends call-log requests to the call-logs endpoint through the injected HttpClient. A create
 * POSTs the DTO and returns the new Guid the server sends back. Status and rating updates are PUTs
 * to the item's route. One create overload also passes the company id under the Company-ID option
 * key.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;
using GalraNo.UserManagement.Models.CallLogs;
using System;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Client;

public sealed class CallLogsClient : ICallLogsClientAgent, ICallLogsClient
{
    private readonly HttpClient _httpClient;
    private const string ControllerUrl = "call-logs";
    private const string CompanyIdOptionKey = "Company-ID";

    public CallLogsClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<Guid> CreateCallLogItem(CallCreateDto dto, CancellationToken cancellationToken)
    {
        var id = await _httpClient.Post<Guid>(ControllerUrl, dto, cancellationToken);
        return id;
    }
    
    /// <summary>
    /// This is the same POST as the overload above, plus an options dictionary holding the company
    /// id as its default hyphenated Guid string.
    /// </summary>
    public async Task<Guid> CreateCallLogItem(Guid companyId, CallCreateDto dto, CancellationToken cancellationToken)
    {
        var options = new Dictionary<string, string>
        {
            {CompanyIdOptionKey, companyId.ToString()}
        };
        
        var id = await _httpClient.Post<Guid>(ControllerUrl, dto, options, cancellationToken);
        return id;
    }

    public async Task UpdateCallLogItem(
        Guid id,
        CallUpdateStatusDto dto,
        CancellationToken cancellationToken)
    {
        await _httpClient.Put($"{ControllerUrl}/{id}", dto, cancellationToken);
    }
    
    public async Task UpdateCallLogItemRating(
        Guid id,
        int rating,
        CancellationToken cancellationToken)
    {
        // Wraps the bare rating in a DTO so the PUT body is an object, sent to the rating
        // sub-route, e.g. call-logs/{id}/rating.
        var dto = new CallLogItemUpdateRatingDto
        {
            Rating = rating
        };
        
        await _httpClient.Put($"{ControllerUrl}/{id}/rating", dto, cancellationToken);
    }
}

/*
 * Sends contact requests to the HTTP API under the "Contacts" path through the HttpClient given to
 * the constructor. Each method builds a relative URL from ControllerUrl, adds query parameters
 * with the GalraNo URL helpers where needed, and passes the URL and any body DTO to the Get, Find,
 * Post, Put or Delete extension methods, which return the typed result. The only state is the
 * client, so the methods can be called in any order.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;

namespace GalraNo.EventsManagement.Client;

/// <summary>
/// One set of methods serves all three client interfaces, so callers of any of them reach the same
/// endpoints.
/// </summary>
public class ContactsClient : IContactsClientAgent, IContactsClient, IContactsApiKeyClient
{
    private readonly HttpClient _httpClient;
    
    private static readonly string ControllerUrl = "Contacts";

    /// <summary>
    /// Every URL built below is relative, so requests resolve against the base address of the
    /// injected client.
    /// </summary>
    public ContactsClient(HttpClient httpClient) => _httpClient = httpClient;

    public async Task<ContactDto> GetContactById(Guid id, CancellationToken cancellationToken)
    {
        return await _httpClient.Get<ContactDto>($"{ControllerUrl}/{id}", cancellationToken);
    }

    public async Task<ContactDto> FindContactByExternalId(string externalId, Guid? companyId, CancellationToken cancellationToken)
    {
        // externalId is escaped so that it forms a single path segment.
        string url = ControllerUrl + "/external-id/" + Uri.EscapeDataString(externalId ?? "");
        // companyId is appended under the query key "companyId" through the IfDefined helper.
        url = url.AddParameterIfDefined(nameof(companyId), companyId);
        
        return await _httpClient.Find<ContactDto>(url, cancellationToken);
    }

    public async Task<Guid> CreateContact(CreateContactDto dto, CancellationToken cancellationToken)
    {
        return await _httpClient.Post<Guid>(ControllerUrl??"", dto, cancellationToken);
    }

    public async Task UpdateContact(Guid id, UpdateContactDto dto, CancellationToken cancellationToken)
    {
        await _httpClient.Put($"{ControllerUrl}/{id}", dto, cancellationToken);
    }
    
    public async Task<GalraNo.Common.Models.Import.ImportResult> ImportContacts(ImportContactsDto dto, CancellationToken cancellationToken)
    {
        return await _httpClient.Post<GalraNo.Common.Models.Import.ImportResult>(ControllerUrl + "/import", dto, cancellationToken);
    }

    public async Task<GalraNo.Common.Models.QueryList<GalraNo.EventsManagement.Abstractions.Models.ContactForListDto>> GetList(
        int startIndex, int endIndex, bool? imported, string filter, CancellationToken cancellationToken)
    {
        // Query keys come from nameof, so they are "imported", "startIndex", "endIndex" and
        // "filter". Only imported goes through the IfDefined helper; the other three always use
        // AddParameter.
        return await _httpClient.Get<GalraNo.Common.Models.QueryList<GalraNo.EventsManagement.Abstractions.Models.ContactForListDto>>(
            (ControllerUrl??"").AddParameterIfDefined(nameof(imported), imported).AddParameter(nameof(startIndex), startIndex)
                .AddParameter(nameof(endIndex), endIndex).AddParameter(nameof(filter), filter), cancellationToken);
    }
    
    public async Task DeleteContacts(Guid[] ids, CancellationToken cancellationToken)
    {
        // The ids travel in the body of the DELETE request as an IdsDto, not in the URL.
        await _httpClient.Delete(ControllerUrl + "/ids", new GalraNo.Common.Models.Dto.IdsDto { Ids = ids }, cancellationToken);
    }
    
    public async Task<ContactNameDto[]> GetNames(Guid[] ids, CancellationToken cancellationToken)
    {
        // Unlike DeleteContacts, the ids go in the query string under "ids" on a GET request.
        var url = (ControllerUrl + "/names").AddParameter("ids", ids);
        return await _httpClient.Get<ContactNameDto[]>(url, cancellationToken);
    }
}

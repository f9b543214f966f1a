/*
 * Calls the visitors-queues endpoints to page through, add and remove queue items over an injected
 * HttpClient. Paths sit under the relative ControllerUrl, and sending requests and reading replies
 * is left to the shared HttpClient extensions.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;

namespace GalraNo.EventsManagement.Client;

public class VisitorsQueuesClient : IVisitorsQueuesApiKeyClient, IVisitorsQueuesClient
{
    private readonly HttpClient _httpClient;

    public VisitorsQueuesClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<QueryList<VisitorsQueueItemDto>> GetItems(Guid id, int startIndex, int endIndex, string filter, string sort, CancellationToken cancellationToken)
    {
        // Paging bounds, filter and sort all go through AddParameterIfDefined, so whether each one
        // is added is decided by that helper rather than here.
        var url = $"{ControllerUrl}/{id}/items".AddParameterIfDefined(nameof(startIndex), startIndex)
                                                        .AddParameterIfDefined(nameof(endIndex), endIndex)
                                                        .AddParameterIfDefined(nameof(filter), filter)
                                                        .AddParameterIfDefined(nameof(sort), sort);

        return await _httpClient.Get<QueryList<VisitorsQueueItemDto>>(url, cancellationToken);
    }

    public async Task<Guid> CreateItem(Guid id, VisitorsQueueItemProperties dto, CancellationToken cancellationToken)
    {
        return await _httpClient.Post<Guid>($"{ControllerUrl}/{id}/items", dto, cancellationToken);
    }

    public async Task DeleteItems(Guid[] itemsIds, CancellationToken cancellationToken)
    {
        // The ids travel in the body of the DELETE, wrapped in an IdsDto rather than placed in the
        // URL. The path carries no queue id.
        await _httpClient.Delete(ControllerUrl + "/items/ids", new IdsDto
        {
            Ids = itemsIds,
        }, cancellationToken);
    }

    /// <summary>
    /// Relative and lower-case, unlike the visitors path. The base address set at registration
    /// supplies the host.
    /// </summary>
    private static readonly string ControllerUrl = "visitors-queues";
}

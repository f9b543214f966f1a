/*
 * Declares calls for the items of a visitors queue: a read by index range, filter and sort,
 * creating an item in a queue given by id, and deleting items by their ids. The API-key interface
 * only reuses them.
 */
using GalraNo.Common.Models;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IVisitorsQueuesClient
    {
        Task<QueryList<VisitorsQueueItemDto>> GetItems(Guid id, int startIndex,  int endIndex, string filter, string sort, CancellationToken cancellationToken);

        Task<Guid> CreateItem(Guid id,  VisitorsQueueItemProperties dto, CancellationToken cancellationToken);

        Task DeleteItems(Guid[] itemsIds, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Visitors queue calls made with an API key. Same calls as <see cref="IVisitorsQueuesClient"/>.
    /// </summary>
    public interface IVisitorsQueuesApiKeyClient : IVisitorsQueuesClient
    {
    }
}

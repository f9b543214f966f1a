/*
 * Extends IEventsClient with three more calls: reading one event visitor, downloading visits as a
 * stream and updating event visitors' additional info.
 */
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IEventsApiKeyClient : IEventsClient
    {
        Task<EventVisitorInternalDto> GetEventVisitor(Guid eventId, Guid visitorId, bool includeDeleted, CancellationToken cancellationToken);

        /// <summary>
        /// culture and timeZone are passed as plain strings next to the filter.
        /// </summary>
        Task<Stream> DownloadVisitsAsStream(string culture, string timeZone, string filter,
            CancellationToken cancellationToken);

        Task UpdateEventVisitorsAdditionalInfo(Guid eventId, EventVisitorsAdditionalInfoDto additionalInfoDto,
            CancellationToken cancellationToken);
    }
}

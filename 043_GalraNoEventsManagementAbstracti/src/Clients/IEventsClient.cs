/*
 * Declares the event calls the other files build on. They cover queries that return lists, ids or
 * single events, and visitor lookups by code or pin. They also add and remove event visitors,
 * create, update and delete events, send invitations, check in and out, and update assets.
 * EventsClientExtensions fills many of these arguments with fixed values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.Common.Models;
using GalraNo.EventsManagement.Abstractions.Enums;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IEventsClient
    {
        /// <summary>
        /// visitorId may be null; every GetEvents call in EventsClientExtensions passes false for
        /// both include flags.
        /// </summary>
        Task<QueryList<EventForListDto>> GetEvents(PageQuery pageQuery, Guid? visitorId, bool includeVisitors,
            bool includeEventAssets,
            CancellationToken cancellationToken);

        /// <summary>
        /// Every filter besides the string is nullable; the GetEventsIds extension passes null for
        /// all three.
        /// </summary>
        Task<Guid[]> GetEventsIds(string filter, Guid? visitorId, DateTime? eventStart, DateTime? eventEnd, CancellationToken cancellationToken);

        Task<EventDto> GetEvent(Guid id, bool includeDeleted, CancellationToken cancellationToken);

        Task<QueryList<EventVisitorDto>> GetEventVisitors(Guid id, bool fillCardsIds, CancellationToken cancellationToken);
        /// <summary>
        /// type picks which CheckInType the code string is read as.
        /// </summary>
        Task<EventAndVisitorDto> GetEventAndVisitorByCode(CheckInType type, string code, bool view, CancellationToken cancellationToken);

        /// <summary>
        /// Takes a date range, a pin and an array of allowed statuses.
        /// </summary>
        Task<EventVisitorStatusIdsDto[]> GetEventVisitorsByPin(DateTime dateFrom, DateTime dateTo, string pin, EventStatus[] statuses, CancellationToken cancellationToken);

        Task DeleteEventVisitors(Guid eventId, Guid[] visitorsIds, CancellationToken cancellationToken);

        /// <summary>
        /// Takes an array of visitor ids and returns one result object; AddEventVisitor reads its
        /// EventVisitorsIds.
        /// </summary>
        Task<AddEventVisitorsResultDto> AddEventVisitors(Guid eventId, Guid[] visitorsIds, bool selfRegistration, CancellationToken cancellationToken);

        Task<Guid> CreateEvent(CreateEventDto data, CancellationToken cancellationToken);

        Task UpdateEvent(Guid id, EventProperties data, CancellationToken cancellationToken);

        Task SendEventInvitation(Guid eventId, Guid visitorId, bool groupInvitation, CancellationToken cancellationToken);

        Task SendOnlineRegistrationConfirmation(Guid eventId, Guid visitorId, CancellationToken cancellationToken);

        Task<CheckInResult> CheckIn(CheckInDataDto data, CancellationToken cancellationToken);

        Task<CheckOutResult> CheckOut(CheckInOutDataDto data, CancellationToken cancellationToken);

        Task UpdateAsset(Guid id, string key, string value, CancellationToken cancellationToken);

        Task UpdateAssets(Guid id, UpdateAssetDto[] assets, CancellationToken cancellationToken);

        Task DeleteEvent(Guid id, CancellationToken cancellationToken);
    }
}

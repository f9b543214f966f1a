/*
 * Wraps the events clients in shorter calls that fill in fixed arguments. Most event queries go
 * through IEventsClient.GetEvents with a PageQuery whose only set value is a filter, no visitor
 * unless one is given, and both include flags false. The two single-event reads differ only in the
 * includeDeleted flag. CreateEvent packs its arguments into a CreateEventDto, and AddEventVisitor
 * sends a one-item array and unwraps the single id.
 */
using GalraNo.Common.Helpers;
using GalraNo.Common.Models;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Domain.Shared.Enums;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public static class EventsClientExtensions
    {
        /// <summary>
        /// Reads one event with includeDeleted false; GetEventIncludeDeleted is the same call with
        /// true.
        /// </summary>
        public static async Task<EventDto> GetEvent(this IEventsApiKeyClient client, Guid id, CancellationToken cancellationToken)
        {
            return await client.GetEvent(id, false, cancellationToken);
        }

        public static async Task<QueryList<EventForListDto>> GetEvents(this IEventsClient client, DateTime eventStart, DateTime eventEnd, CancellationToken cancellationToken)
        {
            // The expression asks for equality on both bounds, so an event matches only when its
            // start and end both equal the given values, not when it merely overlaps them.
            var filter = FilterBuilder<EventDto>.Where(x => x.EventStart == eventStart && x.EventEnd == eventEnd);
            return await client.GetEvents(new PageQuery { Filter = filter }, null,  false,  false, cancellationToken);
        }

        public static async Task<QueryList<EventForListDto>> GetEvents(this IEventsClient client, string filter, CancellationToken cancellationToken)
        {
            return await client.GetEvents(new PageQuery { Filter = filter }, null,  false,  false, cancellationToken);
        }

        /// <summary>
        /// Passes visitorId as the second GetEvents argument, while the filter keeps only events
        /// whose status is New or Live.
        /// </summary>
        public static async Task<QueryList<EventForListDto>> GetActiveEventsForVisitor(this IEventsClient client, Guid visitorId, CancellationToken cancellationToken)
        {
            var activeStatuses = new[] {EventStatus.New, EventStatus.Live};
            var filter = FilterBuilder<EventDto>.Where(x => activeStatuses.Contains(x.Status));
            return await client.GetEvents(new PageQuery { Filter = filter }, visitorId,  false,  false, cancellationToken);
        }

        public static async Task<EventForListDto> GetEventForBooking(this IEventsClient client, Guid bookingId, CancellationToken cancellationToken)
        {
            // Builds the filter text by hand from the property name, giving "BookingsIdsString
            // like " followed by the booking Guid.
            var filter = $"{nameof(EventForListDto.BookingsIdsString)} like {bookingId}";
            var items = await client.GetEvents(new PageQuery { Filter = filter }, null,
                 false,  false, cancellationToken);

            // Returns the first item of the returned list, or null when the list is empty.
            return items.Items.FirstOrDefault();
        }

        public static async Task<EventDto> GetEventIncludeDeleted(this IEventsApiKeyClient client, Guid id, CancellationToken cancellationToken)
        {
            return await client.GetEvent(id, true, cancellationToken);
        }

        public static async Task<Guid[]> GetEventsIds(this IEventsClient client,
            string filter,
            CancellationToken cancellationToken)
        {
            // Passes null for the visitor and both dates, so only the filter narrows the ids.
            return await client.GetEventsIds(filter, null, null, null, cancellationToken);
        }

        public static async Task<Guid> CreateEvent(this IEventsClient client,
            string title,
            DateTime eventStart,
            DateTime eventEnd,
            string visitTypeName,
            CancellationToken cancellationToken)
        {
            var dto = new CreateEventDto
            {
                Title = title,
                EventStart = eventStart,
                EventEnd = eventEnd,
                VisitTypeName = visitTypeName
            };

            return await client.CreateEvent(dto, cancellationToken);
        }

        public static async Task<QueryList<EventVisitorDto>> GetEventVisitors(this IEventsClient client, Guid id, CancellationToken cancellationToken)
        {
            return await client.GetEventVisitors(id, false, cancellationToken);
        }

        public static async Task<Guid> AddEventVisitor(this IEventsClient client, Guid eventId, Guid visitorId, bool selfRegistration, CancellationToken cancellationToken)
        {
            var result = await client.AddEventVisitors(eventId, new[] { visitorId }, selfRegistration, cancellationToken);
            // One visitor is sent, so the first id in the result belongs to it; an empty
            // EventVisitorsIds array would throw IndexOutOfRangeException here.
            return result.EventVisitorsIds[0];
        }
    }
}

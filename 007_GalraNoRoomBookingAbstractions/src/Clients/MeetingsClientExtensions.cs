/*
 * Adds overloads over the meeting clients that build PageQuery objects and hand page fetching to
 * GetDataInPagesHelper. GetAllMeetings turns optional criteria into conditions joined by " and ",
 * then pages through the two-argument GetMeetings, which sends no search or room and location
 * filters. GetMeetingsInPages uses the given sort and filter and sends the same search and filter
 * arrays with every page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Helpers;
using GalraNo.RoomBooking.Abstractions.Models;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public static class MeetingsClientExtensions
    {
        public static Task<QueryList<MeetingInListDto>> GetMeetings(this IMeetingsClient client,
            PageQuery pageQuery,
            CancellationToken cancellationToken)
        {
            // Passes null for the search text and both filter arrays, so only the page query
            // constrains the result.
            return client.GetMeetings(pageQuery, null, null, null, cancellationToken);
        }

        public static async Task<QueryList<MeetingInListDto>> GetAllMeetings(this IMeetingsClient client,
            Guid[] companiesIds,
            DateTime? startDateTimeFrom, DateTime? startDateTimeTo,
            DateTime? endDateTimeFrom, DateTime? endDateTimeTo,
            MeetingStatus? status, CancellationToken cancellationToken)
        {
            var filterStrings = new List<string>();
            
            // A null or empty company array adds no condition; otherwise the ids are joined with a
            // pipe, for example "CompanyId in id1|id2".
            if (companiesIds != null && companiesIds.Any())
                filterStrings.Add($"{nameof(MeetingInListDto.CompanyId)} in {string.Join<Guid>("|", companiesIds)}");
            
            // Dates are formatted with the invariant culture's default DateTime format.
            if (startDateTimeFrom.HasValue) filterStrings.Add(FormattableString.Invariant($"{nameof(MeetingInListDto.StartDateTime)} ge {startDateTimeFrom}"));
            if (startDateTimeTo.HasValue) filterStrings.Add(FormattableString.Invariant($"{nameof(MeetingInListDto.StartDateTime)} le {startDateTimeTo}"));
            if (endDateTimeFrom.HasValue) filterStrings.Add(FormattableString.Invariant($"{nameof(MeetingInListDto.EndDateTime)} ge {endDateTimeFrom}"));
            if (endDateTimeTo.HasValue) filterStrings.Add(FormattableString.Invariant($"{nameof(MeetingInListDto.EndDateTime)} le {endDateTimeTo}"));
            // Enum interpolation writes the member name, giving "Status eq " followed by that
            // name.
            if (status.HasValue) filterStrings.Add($"{nameof(MeetingInListDto.Status)} eq {status}");

            // Conditions keep the order above; with no criteria the list is empty and so is the
            // filter.
            var filter = string.Join(" and ", filterStrings);
            
            var pageQuery = new PageQuery
            {
                Filter = filter
            };
            
            return await GetDataInPagesHelper.GetDataInPages(pageQuery,
                async p => await client.GetMeetings(p, cancellationToken));
        }

        public static async Task<QueryList<MeetingInListDto>> GetMeetingsInPages(this IMeetingsApiKeyClient client,
            string sort, string filter, string search, 
            Guid[] filterRoomIds, Guid[] filterLocationIds, CancellationToken cancellationToken)
        {
            var pageQuery = new PageQuery
            {
                Sort = sort,
                Filter = filter
            };
            return await GetDataInPagesHelper.GetDataInPages(pageQuery,
                async p => await client.GetMeetings(p, search, filterRoomIds, filterLocationIds, cancellationToken));
        }
    }
}

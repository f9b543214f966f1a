/*
 * Declares the asynchronous contract for meetings: paged listing with search and room or location
 * filters, single reads, delete and cancel, visitor management, create, update and import. Every
 * call takes a CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.RoomBooking.Abstractions.Models;
using GalraNo.RoomBooking.Abstractions.Models.Meetings;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public interface IMeetingsClient
    {
        /// <summary>
        /// The search text and both filter arrays may be passed as null, and the two-argument
        /// extension in MeetingsClientExtensions does exactly that.
        /// </summary>
        Task<QueryList<MeetingInListDto>> GetMeetings(PageQuery pageQuery,
            string search, Guid[] filterRoomIds, Guid[] filterLocationIds,
            CancellationToken cancellationToken);

        Task<MeetingDto> GetMeeting(Guid id, CancellationToken cancellationToken);
        Task<MeetingDto> FindMeeting(Guid id, CancellationToken cancellationToken);

        Task DeleteMeeting(Guid id, CancellationToken cancellationToken);
        Task DeleteMeetings(Guid[] ids, CancellationToken cancellationToken);
        Task CancelMeeting(Guid id, CancellationToken cancellationToken);

        Task<QueryList<PersonDto>> GetMeetingVisitors(Guid id, CancellationToken cancellationToken);
        Task SetMeetingVisitors(Guid meetingId, Guid[] personIds, CancellationToken cancellationToken);

        /// <summary>
        /// The source system is nullable, so a meeting can be created without naming one.
        /// </summary>
        Task<Guid> CreateMeeting(SourceSystem? sourceSystem, CreateMeetingDto meetingProperties,
            CancellationToken cancellationToken);

        /// <summary>
        /// Updates take the shared MeetingProperties shape, while the error message and the assets
        /// each have a separate call.
        /// </summary>
        Task UpdateMeeting(Guid id, MeetingProperties meetingProperties, CancellationToken cancellationToken);
        Task UpdateMeetingErrorMessage(Guid id, string message, CancellationToken cancellationToken);
        Task UpdateMeetingAssets(Guid id, UpdateAssetDto[] assets, CancellationToken cancellationToken);
        
        Task ImportMeetings(ImportMeetingsDto importData, CancellationToken cancellationToken);
    }
}

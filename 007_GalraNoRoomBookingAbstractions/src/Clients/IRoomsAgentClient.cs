/*
 * Extends the room client with a batch call that returns rooms with meetings for given meeting
 * ids, and a call listing objects by id and name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.RoomBooking.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public interface IRoomsAgentClient : IRoomsClient
    {
        Task<RoomWithMeetingsDto[]> GetRoomsWithMeetings(Guid[] meetings, CancellationToken cancellationToken);
        Task<ObjectIdWithName[]> GetNames(CancellationToken cancellationToken);
    }
}

/*
 * Declares the single asynchronous read of a room by its Guid, which IRoomsAgentClient inherits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.RoomBooking.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public interface IRoomsClient
    {
        Task<RoomDto> GetRoom(Guid id, CancellationToken cancellationToken);
    }
}

/*
 * Declares asynchronous operations on a location identified by a Guid: reading a string-to-string
 * import mapping, and importing meetings from a set of file ids with one result per import.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.RoomBooking.Abstractions.Models;

namespace GalraNo.RoomBooking.Abstractions.Clients
{
    public interface ILocationClient
    {
        Task<Dictionary<string, string>> GetMeetingImportMapping(Guid id, CancellationToken cancellationToken);
        Task<MeetingImportResultDto[]> ImportMeetings(Guid id, Guid[] fileIds, CancellationToken cancellationToken);
    }
}

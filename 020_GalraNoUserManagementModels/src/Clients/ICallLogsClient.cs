/*
 * Declares the call log calls: create an item from a CallCreateDto and get a Guid back, then
 * update that item's status or rating by passing that Guid.
 */
using GalraNo.UserManagement.Models.CallLogs;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ICallLogsClient
    {
        Task<Guid> CreateCallLogItem(CallCreateDto dto, CancellationToken cancellationToken);
        Task UpdateCallLogItem(Guid id, CallUpdateStatusDto dto, CancellationToken cancellationToken);
        Task UpdateCallLogItemRating(Guid id, int rating, CancellationToken cancellationToken);
    }

    public interface ICallLogsClientAgent : ICallLogsClient
    {
        /// <summary>
        /// The agent overload takes the company id explicitly instead of leaving it out.
        /// </summary>
        Task<Guid> CreateCallLogItem(Guid companyId, CallCreateDto dto, CancellationToken cancellationToken);
    }
}

/*
 * Declares one call that returns reception names for an array of ids.
 */
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IReceptionsClient
    {
        Task<ReceptionNameDto[]> GetNames(Guid[] ids, CancellationToken cancellationToken);
    }
}

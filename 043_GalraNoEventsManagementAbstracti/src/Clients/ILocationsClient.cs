/*
 * Declares one call that maps an array of location ids to ids with names.
 */
using GalraNo.Common.Models.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface ILocationsClient
    {
        Task<ObjectIdWithName[]> GetNames(Guid[] ids, CancellationToken cancellationToken);
    }
}

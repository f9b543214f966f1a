/*
 * Declares name lookups for locations from an array of ids, returning LocationNameDto arrays.
 */
using GalraNo.UserManagement.Models.Locations;
using System;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ILocationNamesClient
    {
        Task<LocationNameDto[]> GetNames(Guid[] ids, System.Threading.CancellationToken cancellationToken = default);
    }

    public interface ILocationNamesClientAgent : ILocationNamesClient
    {
        /// <summary>
        /// The agent overload scopes the lookup to an explicit company id.
        /// </summary>
        Task<LocationNameDto[]> GetNames(Guid companyId, Guid[] ids, System.Threading.CancellationToken cancellationToken = default);
    }
}

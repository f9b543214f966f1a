/*
 * Declares agent reads of locations: a page of them as a QueryList driven by a PageQuery, or one
 * by id.
 */
using GalraNo.Common.Models;
using GalraNo.UserManagement.Models.Locations;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ILocationsClientAgent
    {
        Task<QueryList<LocationDto>> GetLocations(PageQuery pageQuery, CancellationToken cancellationToken);
        Task<LocationDto> GetLocation(Guid id, CancellationToken cancellationToken);
    }
}

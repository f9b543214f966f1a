using System;
using System.Threading;
using System.Threading.Tasks;

using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Defines methods for accessing way finding service.
    /// </summary>
    public interface IWayFindingsClient
    {
        /// <summary>
        /// Gets the published way finding by identifier.
        /// </summary>
        /// <param name="id">way finding identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The published way finding by identifier.</returns>
        Task<PublishedWayFindingDto> GetPublishedWayFinding(Guid id, CancellationToken cancellationToken);
    }
}

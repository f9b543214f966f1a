using System;

using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// The repository containing public way findings and related files.
    /// </summary>
    public interface IWayFindingRepository : IBaseRepository
    {
        /// <summary>
        /// Stores the specified wayfinding.
        /// </summary>
        /// <param name="wayFinding">The way finding.</param>
        /// <returns>
        /// True if the way finding has changed, false otherwise.
        /// </returns>
        bool Store(PublishedWayFindingDto wayFinding);

        /// <summary>
        /// Gets the wayfinding with the specified identifier.
        /// </summary>
        /// <param name="wayFindingId">The wayfinding identifier.</param>
        /// <returns>The wayfinding.</returns>
        PublishedWayFindingDto Get(Guid wayFindingId);

        /// <summary>
        /// Gets the identifiers of all the files in the storage.
        /// </summary>
        /// <returns>Identifiers of all the files.</returns>
        Guid[] GetFilesIds();

        /// <summary>
        /// Gets the identifiers of all the files of the wayfinding with the specified identifier.
        /// </summary>
        /// <param name="wayFindingId">The wayfinding identifier.</param>
        /// <returns>Identifiers of the files.</returns>
        Guid[] GetFilesIds(Guid wayFindingId);
    }
}

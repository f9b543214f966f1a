using System;

using GalraNo.ProjectManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// The repository containing published projects and related files.
    /// </summary>
    public interface IProjectsRepository
    {
        /// <summary>
        /// Initializes the repository.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Stores the specified project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>
        /// True, if the project has changed, false otherwise.
        /// </returns>
        bool Store(PublishedProjectDto project);

        /// <summary>
        /// Gets the project with the specified identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>The project.</returns>
        PublishedProjectDto Get(Guid projectId);

        /// <summary>
        /// Removes the project with the specified identifier.
        /// </summary>
        /// <param name="id">The project identifier.</param>
        void Remove(Guid id);

        /// <summary>
        /// Removes all projects with the specified identifiers.
        /// </summary>
        /// <param name="ids">The project identifiers.</param>
        void Remove(Guid[] ids);

        /// <summary>
        /// Gets the identifiers of the root projects.
        /// </summary>
        /// <returns>Identifiers of the root projects.</returns>
        Guid[] GetRootProjectsIds();

        /// <summary>
        /// Gets the identifiers of all the files in the storage.
        /// </summary>
        /// <returns>Identifiers of all the files.</returns>
        Guid[] GetFilesIds();

        /// <summary>
        /// Gets the identifiers of all the files of the project with the specified identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>Identifiers of the files.</returns>
        Guid[] GetFilesIds(Guid projectId);

        /// <summary>
        /// Gets the identifiers of all the way findings of the project with the specified identifier.
        /// </summary>
        /// <param name="projectId">The project identifier.</param>
        /// <returns>Identifiers of the way findings.</returns>
        Guid[] GetWayFindingsIds(Guid projectId);
    }
}

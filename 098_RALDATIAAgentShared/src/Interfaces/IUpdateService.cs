using System;
using System.Threading;
using System.Threading.Tasks;

using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Defines methods for checking updates and updating.
    /// </summary>
    public interface IUpdateService : IUpdateStatusProvider
    {
        /// <summary>
        /// Gets the latest version Information.
        /// </summary>
        /// <returns>A task with the latest version Information.</returns>
        Task<OperationResult<LatestVersionInfo>> GetLatestVersionInfo(PackageType packageType);

        /// <summary>
        /// Downloads and installs the latest update.
        /// </summary>
        /// <param name="packageType">version package type.</param>
        /// <param name="fileId">latest file identifier.</param>
        /// <param name="version">version to update.</param>
        /// <param name="progress">information about the update to be updated.</param>
        /// <param name="cancellationToken">cancellation  token.</param>
        /// <returns>A task.</returns>
        Task<OperationResult<UpdateResult>> Update(PackageType packageType, Guid fileId, string version, IDownloadProgress progress, CancellationToken cancellationToken);

        /// <summary>
        /// Creates the download progress.
        /// </summary>
        /// <returns>Created the download progress.</returns>
        IDownloadProgress CreateDownloadProgress();

        /// <summary>
        /// Occurs when a new version is available.
        /// </summary>
        event EventHandler<NewVersionAvailableEventArgs> NewVersionAvailable;

        /// <summary>
        /// Gets the state of the latest check result about a new version available.
        /// </summary>
        bool NewVersionAvailableLastState { get; }

        /// <summary>
        /// Checks for a new version and fires the NewVersionAvailable event (if new version is available).
        /// </summary>
        /// <returns>A task.</returns>
        Task CheckNewVersionsAndFireEvent();

        /// <summary>
        /// Cleans temporary files that could possibly be created by applying an update.
        /// </summary>
        void CleanUpdateFiles();

        /// <summary>
        /// Performs shutdown tasks before the application is closed.
        /// </summary>
        /// <returns>A task.</returns>
        Task Shutdown();
    }
}

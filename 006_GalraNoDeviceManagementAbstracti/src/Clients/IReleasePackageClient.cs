/*
 * Creates a package release and returns a string, and lists a package's releases from a minimum
 * version given as a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.DeviceManagement.Abstractions.Models;

// ReSharper disable once CheckNamespace
namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IReleasePackageClient
    {
        Task<string> CreatePackageReleaseAsync(PackageReleaseModel model, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The minimum version is a plain string, so its format is left to the implementation.
        /// </summary>
        Task<PackageReleasesDto> GetPackageReleases(string minVersion,
                                                    Guid packageId,
                                                    CancellationToken cancellationToken = default(CancellationToken));
    }
}

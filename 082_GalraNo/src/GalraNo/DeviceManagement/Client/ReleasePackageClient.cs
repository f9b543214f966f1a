/*
 * Creates package releases and lists a package's releases from a minimum version, through the
 * injected HttpClient and the Post and Get extensions.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace GalraNo.DeviceManagement.Client;
public class ReleasePackageClient : IReleasePackageClient
{
    private static string ControllerUrl = "PackageReleases";

    private readonly HttpClient _httpClient;

    public ReleasePackageClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<string> CreatePackageReleaseAsync(PackageReleaseModel model, CancellationToken cancellationToken = default)
    {
        // A null model is rejected before any request; the response is read as a string.
        if (model == null) throw new ArgumentNullException(nameof(model));
        return await _httpClient.Post<string>(ControllerUrl, model, cancellationToken);
    }

    public async Task<PackageReleasesDto> GetPackageReleases(string minVersion, Guid packageId, CancellationToken cancellationToken = default)
    {
        // Both parameters are always appended through AddParameter, even a null minVersion.
        var url = ControllerUrl.AddParameter("minVersion", minVersion).AddParameter("packageId", packageId);
        return await _httpClient.Get<PackageReleasesDto>(url, cancellationToken);
    }
}

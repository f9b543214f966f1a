/*
 * Calls the parking-management service over HTTP with Flurl through three operations on its
 * "Process" controller: fetching the device configuration, and posting code-scanned and
 * license-plate-recognized events. The shared GalraNoClient and its base address come from
 * GalraNoBaseClient, which receives the URL resolved from settings along with the
 * communication-data and failed-request services. The two POST methods pass the response through
 * EnsureSuccessStatusCodeReadContentReceiveJson before reading it as a typed result. The
 * configuration GET deserializes the body directly with GetJsonAsync.
 */
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Extensions;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using Flurl.Http;
using GalraNo.ParkingManagement.Abstractions.Models;

namespace RALDATIA.Plugin.Parking;

public class GalraNoParkingClient : GalraNoBaseClient, IGalraNoParkingClient
{
    public const string ParkingManagementUrlKey = "GalraNoClient.ParkingManagementUrl";
    /// <summary>
    /// Route segment shared by all three requests, with each call appending its own action name
    /// after it.
    /// </summary>
    private const string ProcessController = "Process";

    /// <summary>
    /// The base address comes from the "GalraNoClient.ParkingManagementUrl" setting, with
    /// "parking-management" passed as the fallback segment.
    /// </summary>
    public GalraNoParkingClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService)
        : base(galraNoUrlHelper.GetUrl(ParkingManagementUrlKey, "parking-management"), communicationDataProvider, failedRequestsService)
    {
    }

    /// <summary>
    /// Builds the path Process/device-configuration and forwards the token so the GET can be
    /// cancelled.
    /// </summary>
    public async Task<DeviceConfigurationDto> GetConfiguration(CancellationToken cancellationToken)
    {
        return await GalraNoClient
            .Request(ProcessController, "device-configuration")
            .GetJsonAsync<DeviceConfigurationDto>(cancellationToken: cancellationToken);
    }

    public async Task<CodeScannedResponse> CodeScanned(CodeScannedRequest request, CancellationToken cancellationToken)
    {
        return await GalraNoClient
            .Request(ProcessController, "code-scanned")
            .PostJsonAsync(request, cancellationToken: cancellationToken)
            .EnsureSuccessStatusCodeReadContentReceiveJson<CodeScannedResponse>();
    }

    /// <summary>
    /// Same flow as CodeScanned, differing only in the action segment and the response type.
    /// </summary>
    public async Task<LicensePlateRecognizedResponse> LicensePlateRecognized(LicensePlateRecognizedRequest request, CancellationToken cancellationToken)
    {
        return await GalraNoClient
            .Request(ProcessController, "license-plate-recognized")
            .PostJsonAsync(request, cancellationToken: cancellationToken)
            .EnsureSuccessStatusCodeReadContentReceiveJson<LicensePlateRecognizedResponse>();
    }
}

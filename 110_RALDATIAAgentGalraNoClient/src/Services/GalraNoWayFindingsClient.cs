/*
 * Fetches one published wayfinding by id with a single GET to WayFinding/{id}/published. 204 is
 * listed as an allowed status, any other non-success reply throws FlurlHttpException, and the
 * token cancels the request.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using System.Net;
using System.Net.Http;
using Flurl.Http;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.WayFinding.Abstractions.Models;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Client for published wayfinding data. The base class builds the GalraNoClient against the
/// wayfinding URL.
/// </summary>
public class GalraNoWayFindingsClient : GalraNoBaseClient, IWayFindingsClient
{
    private const string WayFindingsController = "WayFinding";
    public GalraNoWayFindingsClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService) : base(
        galraNoUrlHelper.GetWayFindingUrl(), communicationDataProvider, failedRequestsService)
    {
    }

    public async Task<PublishedWayFindingDto> GetPublishedWayFinding(Guid id, CancellationToken cancellationToken)
    {
        return await GalraNoClient.Request(WayFindingsController, id, "published").AllowHttpStatus((int)HttpStatusCode.NoContent).GetJsonAsync<PublishedWayFindingDto>(cancellationToken: cancellationToken);
    }
}

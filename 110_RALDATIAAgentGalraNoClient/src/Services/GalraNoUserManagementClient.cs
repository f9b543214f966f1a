/*
 * Reads the activated plugins and their licenses from the user-management service through a
 * GalraNoClient that this class creates and disposes itself. Unlike the device and schedule
 * clients, it passes no not-activated callback and keeps the client private. Callers can therefore
 * reach the service only through these two GETs, whose Flurl errors propagate.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using System.Net.Http;
using Flurl.Http;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Models;

namespace RALDATIA.Agent.GalraNoClient.Services;

public class GalraNoUserManagementClient : IUserManagementClient
{
    private const string PluginLicensesController = "PluginLicenses";

    public GalraNoUserManagementClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService)
    {
        GalraNoClient = new GalraNoClient(galraNoUrlHelper.GetUserManagementUrl(), communicationDataProvider, failedRequestsService);
    }

    private GalraNoClient GalraNoClient { get; }

    public void Dispose()
    {
        GalraNoClient.Dispose();
    }

    public async Task<PluginDto[]> GetActivatedPlugins(CancellationToken cancellationToken)
    {
        return await GalraNoClient.Request("Plugins","activated").GetJsonAsync<PluginDto[]>(cancellationToken: cancellationToken);
    }

    public async Task<QueryList<PluginLicenseDto>> GetPluginsLicense(CancellationToken cancellationToken)
    {
        // Returns the whole QueryList rather than only its Items.
        return await GalraNoClient.Request(PluginLicensesController).GetJsonAsync<QueryList<PluginLicenseDto>>(cancellationToken: cancellationToken);
    }
}

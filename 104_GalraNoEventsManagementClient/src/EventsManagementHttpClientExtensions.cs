/*
 * Adds HttpClient extension methods for event import, deleting an event by external id, and
 * reading the Outlook email template. Import and template reads go through the shared Post and Get
 * helpers. The delete builds its own request so it can look at the status code and treat a missing
 * event as success when the caller asks for that.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models.Dto;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public static class EventsManagementHttpClientExtensions
{
    private static string EventsControllerUrl = "Events";
    
    private static string SettingsControllerUrl = "Settings";
    
    public static async Task<Guid> ImportEventAsync(this HttpClient client, ImportEventDto command,
        CancellationToken cancellationToken = default)
        => await client.Post<Guid>(EventsControllerUrl + "/import", command, cancellationToken);
    
    public static async Task DeleteEventByExternalId(this HttpClient client, string externalId,
        bool skipNotFoundException, CancellationToken cancellationToken = default)
    {
        // Lowercase "events" plus the escaped externalId form the path. The request is sent directly
        // so the status code can be inspected.
        using var request = new HttpRequestMessage(HttpMethod.Delete, $"events/external-id/" + Uri.EscapeDataString(externalId ?? ""));
        // The response is not passed through the shared helpers, so the raw status code stays
        // available for the check below.
        var response = await client.SendAsync(request, cancellationToken);
        // When skipNotFoundException is set, a 404 returns quietly. Any other failure status,
        // including a 404 when the flag is false, makes EnsureSuccessStatusCode throw
        // HttpRequestException.
        if (skipNotFoundException && response.StatusCode == HttpStatusCode.NotFound)
            return;

        response.EnsureSuccessStatusCode();
    }

    public static async Task<OutlookEmailTemplateDto> GetOutlookEmailTemplate(this HttpClient client, 
                                                                              CancellationToken cancellationToken = default)
        => await client.Get<OutlookEmailTemplateDto>(SettingsControllerUrl + "/template-settings/outlookTemplate", 
                                                     cancellationToken);
}

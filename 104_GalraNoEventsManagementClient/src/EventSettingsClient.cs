/*
 * Reads the event integration settings from the settings API with the injected HttpClient and
 * returns the typed DTO. The method returns the extension's task directly, without awaiting it.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models.Settings;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public sealed class EventSettingsClient : IEventSettingsApiKeyClient
{
    private readonly HttpClient _httpClient;
    private const string ControllerUrl = "Settings";

    public EventSettingsClient(HttpClient httpClient) => _httpClient = httpClient;

    public Task<SiportIntegrationSettingsDto> GetEventSiportSettings(CancellationToken cancellationToken)
        => _httpClient.Get<SiportIntegrationSettingsDto>($"Settings/event-settings/siport", cancellationToken);
}

/*
 * Wraps an HttpClient for guest-user calls. It reads one user by name into GetGuestUserResponse,
 * posts a ready-made JSON body to create a user, and deletes a user by name or by id. The relative
 * paths resolve against the base address and handler chain configured in
 * CiscoIseManager.RegisterTypes.
 */
using RALDATIA.Integrations.Cisco.Dto;
using GalraNo.Common.Client.Extensions;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Integrations.Cisco;

public class CiscoIseClient : ICiscoIseClient
{
    private readonly HttpClient _httpClient;

    public CiscoIseClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<GetGuestUserResponse> GetGuestUser(string name, CancellationToken cancellationToken)
    {
        var response = await _httpClient.Get<GetGuestUserResponse>($"guestuser/name/{name}", cancellationToken);
        return response;
    }

    public async Task CreateGuestUser(string json, CancellationToken cancellationToken)
    {
        // The body is sent exactly as given, so the caller must supply complete JSON.
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        var responseMessage = await _httpClient.PostAsync("guestuser", content, cancellationToken);
        await responseMessage.EnsureSuccessStatusCodeReadContent();
    }

    public async Task DeleteGuestUser(string name, CancellationToken cancellationToken)
    {
        var responseMessage = await _httpClient.DeleteAsync($"guestuser/name/{name}", cancellationToken);
        await responseMessage.EnsureSuccessStatusCodeReadContent();
    }

    /// <summary>
    /// This overload targets the id path and is used when a lookup returned a non-empty id.
    /// </summary>
    public async Task DeleteGuestUser(Guid id, CancellationToken cancellationToken)
    {
        var responseMessage = await _httpClient.DeleteAsync($"guestuser/{id}", cancellationToken);
        await responseMessage.EnsureSuccessStatusCodeReadContent();
    }
}

/*
 * Fetches an email template by key and language from the "email-templates" endpoint with the
 * injected HttpClient. It has one method and no state other than the client.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public class EmailTemplateClient : IEmailTemplateApiKeyClient
{
    private readonly HttpClient _httpClient;
    private const string ControllerUrl = "email-templates";

    public EmailTemplateClient(HttpClient httpClient) => _httpClient = httpClient;

    public async Task<EmailTemplateDto> GetEmailTemplateByKey(string key, string language, CancellationToken cancellationToken)
    {
        // key is placed in the path and language in a hand-written query string as given, not
        // through the parameter helpers.
        return await _httpClient.Get<EmailTemplateDto>($"{ControllerUrl}/key/{key}?language={language}", cancellationToken);
    }
}

/*
 * Calls the questionnaire templates API with the injected HttpClient. One method reads how a form
 * is used. The other asks the server to invalidate the templates tied to a form. The form id goes
 * in the path in both cases.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Client;

public sealed class QuestionnaireTemplatesClient : IQuestionnaireTemplatesClient
{
    private readonly HttpClient _httpClient;
    private const string ControllerUrl = "questionnaire-templates";

    public QuestionnaireTemplatesClient(HttpClient httpClient) => _httpClient = httpClient;

    public async Task<FormUsageDto> GetFormUsage(Guid formId, CancellationToken cancellationToken)
    {
        // formId is written into the path using Guid's default string format.
        string url = $"{ControllerUrl}/form-usage/{formId}";
        return await _httpClient.Get<FormUsageDto>(url, cancellationToken);
    }
    
    public async Task InvalidateByFormId(Guid formId, CancellationToken cancellationToken)
    {
        string url = $"{ControllerUrl}/invalidate-by-form-id/{formId}";
        // The named argument leaves the body parameter at its default value, so the form id in the
        // path is the only data sent.
        await _httpClient.Post(url, cancellationToken: cancellationToken);
    }
}

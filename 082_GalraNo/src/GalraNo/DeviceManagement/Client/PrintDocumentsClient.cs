/*
 * Updates the status of one print document with a PUT to PrintDocuments/{id}/status through the
 * injected HttpClient.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Client;
public class PrintDocumentsClient : IPrintDocumentsClient
{
    private static readonly string PrintDocumentsControllerUrl = "PrintDocuments";

    private readonly HttpClient _httpClient;

    public PrintDocumentsClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }
    public async Task UpdatePrintDocumentStatus(Guid id, PrintDocumentStatus status, string description, CancellationToken cancellationToken)
    {
        // Status and description are wrapped in one body; the document id travels only in the
        // path.
        var payload = new UpdatePrintDocumentStatusDto()
        {
            Status = status,
            Description = description
        };
        // No empty-id or null-description check is made; values go out as given.
        await _httpClient.Put($"{PrintDocumentsControllerUrl}/{id}/status", payload, cancellationToken);
    }
}

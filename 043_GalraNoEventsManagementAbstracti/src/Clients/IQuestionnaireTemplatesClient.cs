/*
 * Declares two calls keyed by a form id: one reads how the form is used, the other invalidates by
 * it.
 */
using GalraNo.EventsManagement.Abstractions.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IQuestionnaireTemplatesClient
    {
        Task<FormUsageDto> GetFormUsage(Guid formId, CancellationToken cancellationToken);
        Task InvalidateByFormId(Guid formId, CancellationToken cancellationToken);
    }
}

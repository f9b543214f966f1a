/*
 * One call that sets a print document's PrintDocumentStatus by its Guid, with a description and a
 * required cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IPrintDocumentsClient
    {
        Task UpdatePrintDocumentStatus(Guid id, PrintDocumentStatus status, string description, CancellationToken cancellationToken);
    }
}

/*
 * Declares asynchronous printing of document files on a named printer.
 */
using GalraNo.DeviceManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IPrintService
{
    Task PrintFiles(string printerName, PrintDocumentFileDto[] fileIds, CancellationToken cancellationToken);
}

/*
 * Prints a batch of platform files on a named printer and reports each file's outcome to the
 * platform. PrintFiles resolves the printer first, then handles the files one at a time. Each file
 * id is put in the print queue repository, its metadata and content are read from local storage
 * through FilesHelper or downloaded, the content type selects a PDF or image print call, and the
 * result is sent as a Printed or Error status through the health service. An exception for one
 * file is logged and reported as Error, the id is removed from the queue in finally, and the loop
 * continues with the next file.
 */
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.DownloadProgress;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.FileStorage.Abstractions.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Service for document printing
/// </summary>
public class PrintService : IPrintService
{
    private readonly IDeviceManager _deviceManager;
    private readonly IDownloadService _downloadService;
    private readonly IPrintQueueRepository _printQueueRepository;
    private readonly IPrintDocumentsClient _printDocumentsClient;
    private readonly IHealthService _healthService;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Print service
    /// </summary>
    public PrintService(
        IDeviceManager deviceManager,
        IDownloadService downloadService,
        IPrintQueueRepository printQueueRepository,
        IHealthService healthService,
        IPrintDocumentsClient printDocumentsClient)
    {
        _deviceManager = deviceManager;
        _downloadService = downloadService;
        _printQueueRepository = printQueueRepository;
        _healthService = healthService;
        _printDocumentsClient = printDocumentsClient;
    }

    /// <inheritdoc />
    public async Task PrintFiles(string printerName, PrintDocumentFileDto[] fileIds, CancellationToken cancellationToken)
    {
        var printer = _deviceManager.GetPrinter(printerName);
        // A missing printer ends the whole call before any file is queued or reported.
        DeviceNotFoundException.ThrowIfNull(printer, DeviceFunctionalClass.Printer, printerName);

        foreach (var printDocumentFile in fileIds)
        {
            var fileId = printDocumentFile.FileId;

            try
            {
                // The id is stored before the first await, so it is listed in the queue while
                // metadata and content are fetched; a duplicate id is simply not added again.
                _printQueueRepository.Store(fileId);

                var fileMetadata = await GetFileMetadata(fileId, cancellationToken);
                NotFoundException.ThrowIfNull(fileMetadata, fileId);

                // The content type is matched by case-insensitive substring with PDF checked
                // first, e.g. "application/pdf" goes to PrintPdf with the stream and "image/png"
                // to PrintImage with the bytes as an array.
                Func<MemoryStream, Task<DeviceOperationResult>> printDelegate = fileMetadata.ContentType switch
                {
                    var x when x.Contains("pdf", StringComparison.OrdinalIgnoreCase) =>
                        memoryStream =>
                            printer.PrintPdf(memoryStream),
                    var x when x.Contains("image", StringComparison.OrdinalIgnoreCase) =>
                        memoryStream =>
                            printer.PrintImage(memoryStream.ToArray()),
                    _ => null
                };

                // For any other content type nothing is printed and no status is sent, though the
                // id is still removed in finally.
                if (printDelegate != null)
                {
                    var res = await PrintContent(fileId, fileMetadata, cancellationToken, printDelegate);

                    // An unsuccessful print result is not an exception; it is reported here as
                    // Error with the printer's message.
                    await _healthService.CallPlatformApi(async () =>
                    {
                        await _printDocumentsClient.UpdatePrintDocumentStatus(printDocumentFile.Id,
                            res.IsSuccessful ? PrintDocumentStatus.Printed : PrintDocumentStatus.Error, res.Message,
                            cancellationToken);
                    }, "Send print document status");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error while file '{fileId}' is printing. Message: {e.Message}");

                // The exception message becomes the status message, so the platform records why
                // the file failed.
                await _healthService.CallPlatformApi(async () =>
                {
                    await _printDocumentsClient.UpdatePrintDocumentStatus(printDocumentFile.Id, PrintDocumentStatus.Error, e.Message,
                        cancellationToken);
                }, "Send print document status");
            }
            finally
            {
                _printQueueRepository.Remove(fileId);
            }
        }
    }

    private async Task<DeviceOperationResult> PrintContent(Guid fileId, FileDto fileMetadata,
        CancellationToken cancellationToken, Func<MemoryStream, Task<DeviceOperationResult>> print)
    {
        var stream = await GetFileStream(fileId, fileMetadata, cancellationToken);
        NotFoundException.ThrowIfNull(stream, fileId);

        // The source stream is disposed once printing finishes; its content is first copied
        // completely into memory because both print calls take the whole file at once.
        await using (stream)
        {
            using var memoryStream = new MemoryStream();
            await stream.CopyToAsync(memoryStream, cancellationToken);

            return await print(memoryStream);
        }
    }

    private async Task<FileDto> GetFileMetadata(Guid fileId, CancellationToken cancellationToken)
    {
        // Locally stored metadata is preferred; the platform is asked only when none is found.
        var fileMetadata = FilesHelper.GetFileMetadata(fileId);
        if (fileMetadata != null)
        {
            return fileMetadata;
        }

        return await _downloadService.DownloadFileMetadata(fileId, cancellationToken);
    }

    private async Task<Stream> GetFileStream(Guid fileId, FileDto fileMetadata, CancellationToken cancellationToken)
    {
        var stream = FilesHelper.GetFileStream(fileId);
        if (stream != null)
        {
            return stream;
        }

        // After the download the file is read again from local storage; if it is still absent,
        // null is returned and PrintContent throws NotFoundException.
        await _downloadService.DownloadFileInParts(fileId, fileMetadata, new DownloadFileProgress(), cancellationToken);

        stream = FilesHelper.GetFileStream(fileId);

        return stream;
    }
}

/*
 * Serves a local preview stream for a stored file and fetches the preview from the file storage
 * service on the first request. The preview sits beside the file's local path with a '_preview'
 * suffix, so later calls read it from disk.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Domain.Extensions;
using NLog;

namespace RALDATIA.Agent.Services;

internal class FilesService : IFilesService
{
    private readonly IFileStorageClient _fileStorageClient;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public FilesService(IFileStorageClient fileStorageClient)
    {
        _fileStorageClient = fileStorageClient;
    }

    public async Task<Stream> GetFilePreviewStream(Guid id, CancellationToken cancellationToken)
    {
        var filePath = FilesHelper.GetFilePath(
            FilesHelper.FilesFolderPath,
            id.ToString(),
            -1);

        var previewFilePath = GetFilePreviewPath(filePath);
        if (!File.Exists(previewFilePath))
        {
            await DownloadAndStoreFilePreview(id, previewFilePath, cancellationToken);
        }

        // This is checked again because the download can end without writing. The caller owns and
        // disposes the returned stream, and gets null when no preview exists.
        if (File.Exists(previewFilePath))
        {
            return File.OpenRead(previewFilePath);
        }

        return null;
    }

    private static string GetFilePreviewPath(string filePath)
    {
        return $"{filePath}_preview";
    }

    /// <summary>
    /// Returns without writing when no DTO comes back, the preview URL is empty or the status is
    /// not a success, so the next request tries again.
    /// </summary>
    private async Task DownloadAndStoreFilePreview(Guid id, string path, CancellationToken cancellationToken)
    {
        var dtos = await _fileStorageClient.GetFileDtos(new[] { id }, cancellationToken);
        if (!dtos.ExistsAndAny())
        {
            _logger.Warn($"Cannot get file DTO: {id}");
            return;
        }

        var fileDto = dtos[0];
        if (string.IsNullOrEmpty(fileDto.PreviewUrl))
        {
            _logger.Warn($"File '{id}' preview url is empty.");
            return;
        }

        using var client = new HttpClientImplementation();
        using var response = await client.GetAsync(fileDto.PreviewUrl, cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            _logger.Warn($"Error download file '{id}' preview. Status code: {response.StatusCode}");
            return;
        }

        // The whole preview is held in memory before it is written.
        var res = await response.Content.ReadAsByteArrayAsync(cancellationToken);

        await File.WriteAllBytesAsync(path, res, cancellationToken);
    }
}
